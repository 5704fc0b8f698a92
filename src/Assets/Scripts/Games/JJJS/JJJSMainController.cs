/*
 * Runs ten rounds of a sequence-memory game. Each round taps a random sequence on three kids,
 * shows the step number above each, then enables input so the player can repeat it. The timer
 * starts at the first press. A wrong press stops input and warns; a complete sequence rates the
 * round time and starts the next round. handsNumberArray sets each round's sequence length, and
 * the overall time becomes the score.
 */
using UnityEngine;
using System.Collections;

public class JJJSMainController : MonoBehaviour
{
    public delegate void ChangeButtonEnable(bool isEnable);

    public static event ChangeButtonEnable changeButtonEnable;

    private GameState gameState;

    private CaptionController captionController;
    private TimeController timeController;

    private int[] orderNumberArray;

    /// <summary>
    /// Sequence length for each round, 4 up to 9. The entries sum to 65, the divisor used in
    /// ShowCaptionLevel.
    /// </summary>
    private int[] handsNumberArray = new int[] { 4, 5, 5, 6, 6, 7, 7, 8, 8, 9 };
    private tk2dSpriteAnimator[] kidSpriteArray;
    private tk2dTextMesh[] orderTextArray;

    /// <summary>
    /// StartGame decrements this before its check, so values 10 down to 1 give ten rounds, and 10 -
    /// totalTime indexes handsNumberArray from 0 to 9.
    /// </summary>
    private int totalTime = 11;
    /// <summary>
    /// Presses matched so far in the current sequence, which is also the index of the next expected
    /// kid.
    /// </summary>
    private int clickTime;

    public AudioClip slapClip;

    void Awake()
    {
        BackgroundMusicController.Instance.ChangePosition();

        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();

        GameObject pauseAndResume = Resources.Load("PauseAndResume") as GameObject;
        Instantiate(pauseAndResume, pauseAndResume.transform.position, Quaternion.identity);

        kidSpriteArray = new tk2dSpriteAnimator[3];
        orderTextArray = new tk2dTextMesh[3];
        for (int i = 0; i < kidSpriteArray.Length; i++)
        {
            kidSpriteArray[i] = GameObject.Find("KidSprite" + i).GetComponent<tk2dSpriteAnimator>();
        }
        for (int i = 0; i < orderTextArray.Length; i++)
        {
            orderTextArray[i] = GameObject.Find("OrderText" + i).GetComponent<tk2dTextMesh>();
        }
    }

    void Start()
    {
        ChangeGameState(GameState.stop);
        StartCoroutine(PlayReadyGoAnimation());
    }

    private IEnumerator PlayReadyGoAnimation()
    {
        captionController.startReadyGo();
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(StartGame());
    }

    private void JumpToCalculateScoreScene()
    {
        MainController.GetInstance().currentGameLevel = (int)GAME.JJJS;
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        Application.LoadLevel("CalculateScoreScene");
    }

    private IEnumerator StartGame()
    {
        totalTime = totalTime - 1;
        if (totalTime < 1)
        {
            JumpToCalculateScoreScene();
            yield break;
        }
        for(int i=0; i<orderTextArray.Length; i++)
        {
            orderTextArray[i].renderer.enabled = false;
        }
        yield return new WaitForSeconds(0.5f);
        clickTime = 0;
        // Kids are drawn with Random.Range(0, 3), so a kid can repeat. Each step shows its 1-based
        // number for 0.4 seconds, then every number is hidden.
        orderNumberArray = new int[handsNumberArray[10-totalTime]];

        for (int i = 0; i < handsNumberArray[10-totalTime]; i++)
        {
            int temp_random = Random.Range(0, 3);
            orderNumberArray[i] = temp_random;
            kidSpriteArray[temp_random].Play();
            orderTextArray[temp_random].renderer.enabled = true;
            orderTextArray[temp_random].text = (i + 1).ToString();
            orderTextArray[temp_random].Commit();
            AudioController.Instance.Play(slapClip);
            yield return new WaitForSeconds(0.4f);
            for (int j = 0; j < orderTextArray.Length; j++)
            {
                orderTextArray[j].renderer.enabled = false;
            }
        }
        // Input opens only after the whole sequence has played.
        ChangeGameState(GameState.start);
    }

    public void ClickButton(int index)
    {
        if (gameState == GameState.stop)
            return;
        // Timing starts at the first press, not when input opens.
        if (clickTime == 0)
        {
            timeController.startTime();
        }
        AudioController.Instance.Play(slapClip);
        if (index == orderNumberArray[clickTime])
        {
            clickTime = clickTime + 1;
            kidSpriteArray[index].Play();
            for (int i = 0; i < orderTextArray.Length; i++)
            {
                orderTextArray[i].renderer.enabled = false;
            }
            // Only the pressed kid shows the count of correct presses so far.
            orderTextArray[index].renderer.enabled = true;
            orderTextArray[index].text = clickTime.ToString();
            orderTextArray[index].Commit();
        }
        else
        {
            timeController.stopTime();
            ChangeGameState(GameState.stop);
            captionController.startWarn();
        }
        // Reached only after a correct press, because a wrong press leaves clickTime below the
        // length.
        if (clickTime == orderNumberArray.Length)
        {
            timeController.stopTime();
            ChangeGameState(GameState.stop);
            StartCoroutine(ShowCaptionLevel());
        }
    }

    private IEnumerator ShowCaptionLevel()
    {
        bool isFast = false;
        float waitTime = 1f;
        // totalTime 4 to 1 are the last four rounds, which use the fast caption and a 0.3-second
        // pause.
        if (totalTime < 5)
        {
            isFast = true;
            waitTime = 0.3f;
        }
        MainController mainController = MainController.GetInstance();
        mainController.currentGameLevel = (int)GAME.JJJS;
        GameData data = mainController.gamedata[mainController.currentGameLevel];
        float temp_time = timeController.durationTime;
        // Goals are scaled by this round's share of all 65 taps. Example: with sGoal 65 and a
        // 6-tap round, perfect needs a time of at most 6. Good has a strict upper bound, so a time
        // exactly at the eGoal share is rated okay.
        if (temp_time <= (data.goal.sGoal / 65f*handsNumberArray[10-totalTime]))
        {
            captionController.startLevel(GameLevel.perfect, isFast);
        }
        else if (temp_time > (data.goal.sGoal / 65f * handsNumberArray[10 - totalTime]) && temp_time <= (data.goal.bGoal / 65f * handsNumberArray[10 - totalTime]))
        {
            captionController.startLevel(GameLevel.great, isFast);
        }
        else if (temp_time > (data.goal.bGoal / 65f * handsNumberArray[10 - totalTime]) && temp_time < (data.goal.eGoal / 65f * handsNumberArray[10 - totalTime]))
        {
            captionController.startLevel(GameLevel.good, isFast);
        }
        else
        {
            captionController.startLevel(GameLevel.okay, isFast);
        }
        yield return new WaitForSeconds(waitTime);
        StartCoroutine(StartGame());
    }

    private void ChangeGameState(GameState state)
    {
        gameState = state;
        if (state == GameState.start)
        {
            changeButtonEnable(true);
        }
        else
        {
            changeButtonEnable(false);
        }
    }
}
