/*
 * Plays a memory round nine times. Three figures get a random order of three sprites, and the
 * doors slide open, wait, and slide shut; only then are buttons enabled and the timer started. The
 * player presses buttons matching the figures from first to third. A wrong press stops the timer,
 * reveals the figures and warns, while three correct presses rate the round time and start the
 * next round. After the last round, TimeController's overall time becomes the score and the score
 * scene loads.
 */
using UnityEngine;
using System.Collections;

public class CCSSMainController : MonoBehaviour
{
    public delegate void ChangeButtonEnable(bool isEnable);

    public static event ChangeButtonEnable changeButtonEnable;

    private GameState gameState;

    private CaptionController captionController;
    private TimeController timeController;

    /// <summary>
    /// Maps a button index from CCSSButtonController to the sprite id that press must match.
    /// </summary>
    private int[] buttonSpriteIdArray = new int[] { 2, 1, 0 };

    private GameObject leftDoorObject;
    private GameObject rightDoorObject;
    private Vector3 leftDoorPosition;
    private Vector3 rightDoorPosition;

    private tk2dSprite[] humenSpriteArray;

    /// <summary>
    /// How long the doors stay open. It starts at 1 and drops by 0.05 before each round, so round
    /// one waits 0.95 seconds and round nine 0.55.
    /// </summary>
    private float durationTime;
    /// <summary>
    /// Rounds left. StartGame decrements it before the check, so values 8 down to 0 give nine
    /// rounds.
    /// </summary>
    private int totalTime;
    /// <summary>
    /// Figures already matched in this round, which is also the index of the next figure to match.
    /// </summary>
    private int clickTime;

    public AudioClip openClip;

    void Awake()
    {
        totalTime = 9;
        durationTime = 1f;

        BackgroundMusicController.Instance.ChangePosition();

        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();

        GameObject pauseAndResume = Resources.Load("PauseAndResume") as GameObject;
        Instantiate(pauseAndResume, pauseAndResume.transform.position, Quaternion.identity);

        leftDoorObject = GameObject.Find("Door/LeftDoorSprite");
        rightDoorObject = GameObject.Find("Door/RightDoorSprite");
        leftDoorPosition = leftDoorObject.transform.position;
        rightDoorPosition = rightDoorObject.transform.position;

        humenSpriteArray = new tk2dSprite[3];
        for (int i = 0; i < humenSpriteArray.Length; i++)
        {
            humenSpriteArray[i] = GameObject.Find("Humen/HumenSprite" + i).GetComponent<tk2dSprite>();
        }
    }

    void Start()
    {
        ChangeGameState(GameState.stop);
        StartCoroutine(PlayReayGoAnimation());
    }

    private IEnumerator PlayReayGoAnimation()
    {
        captionController.startReadyGo();
        yield return new WaitForSeconds(1.5f);
        StartGame();
    }

    private void StartGame()
    {
        totalTime = totalTime - 1;
        if(totalTime < 0)
        {
            JumpToCalculateScoreScene();
            return;
        }

        // Doors go back to their start positions and are made visible, because the last round
        // moved them and showHumen may have hidden them.
        leftDoorObject.transform.position = leftDoorPosition;
        rightDoorObject.transform.position = rightDoorPosition;
        leftDoorObject.renderer.enabled = true;
        rightDoorObject.renderer.enabled = true;
        clickTime = 0;
        durationTime = durationTime - 0.05f;
        createHumen();
        AudioController.Instance.Play(openClip);
        DoorMove(true);
    }

    private void JumpToCalculateScoreScene()
    {
        MainController.GetInstance().currentGameLevel = (int)GAME.CCSS;
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        Application.LoadLevel("CalculateScoreScene");
    }

    private void createHumen()
    {
        // Each drawn name is removed, so the three figures always show all three sprites with no
        // repeats.
        ArrayList list = new ArrayList();
        list.Add("21_humen0");
        list.Add("21_humen1");
        list.Add("21_humen2");

        for (int i = 0; i < humenSpriteArray.Length; i++)
        {
            int randomIndex = Random.Range(0, list.Count);
            var spriteName = (string)list[randomIndex];
            tk2dSprite sprite = humenSpriteArray[i];
            sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
            list.RemoveAt(randomIndex);
        }
    }

    /// <summary>
    /// Opening moves the left door 200 units left and the right door 200 right over 0.25 seconds,
    /// then calls DoorMove(false). Closing waits durationTime, moves both back by 200, then calls
    /// ChangeStart. Only the left door's tween carries the callback, so the sequence follows its
    /// timing.
    /// </summary>
    private void DoorMove(bool isOpen)
    {
        Hashtable hash = new Hashtable();
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("NamedValueColor", "_SpecColor");
        hash.Add("time", 0.25f);
        if (!isOpen)
        {
            hash.Add("delay", durationTime);
        }
        hash.Add("lookType", "none");
        if (isOpen)
        {
            hash.Add("oncomplete", "DoorMove");
            hash.Add("oncompleteparams", false);
            hash.Add("oncompletetarget", gameObject);
        }
        else
        {
            hash.Add("oncomplete", "ChangeStart");
            hash.Add("oncompletetarget", gameObject);
        }
        Vector3 position;
        if (isOpen)
        {
            position = new Vector3(leftDoorObject.transform.position.x - 200, leftDoorObject.transform.position.y, leftDoorObject.transform.position.z);
        }else
        {
            position = new Vector3(leftDoorObject.transform.position.x + 200, leftDoorObject.transform.position.y, leftDoorObject.transform.position.z);
        }
        hash.Add("position", position);
        iTween.MoveTo(leftDoorObject, hash);

        Hashtable hash2 = new Hashtable();
        hash2.Add("easeType", iTween.EaseType.linear);
        hash2.Add("NamedValueColor", "_SpecColor");
        hash2.Add("time", 0.25f);
        if (!isOpen)
        {
            hash2.Add("delay", durationTime);
        }
        hash2.Add("lookType", "none");
        Vector3 position2;
        if (isOpen)
        {
            position2 = new Vector3(rightDoorObject.transform.position.x + 200, rightDoorObject.transform.position.y, rightDoorObject.transform.position.z);
        }else
        {
            position2 = new Vector3(rightDoorObject.transform.position.x - 200, rightDoorObject.transform.position.y, rightDoorObject.transform.position.z);
        }
        hash2.Add("position", position2);
        iTween.MoveTo(rightDoorObject, hash2);
    }

    private void ChangeStart()
    {
        timeController.startTime();
        ChangeGameState(GameState.start);
    }

    public void ClickButton(int index)
    {
        if (gameState == GameState.stop)
            return;
        // Figures must be matched in order 0, 1, 2. A mismatch stops input for this round without
        // calling StartGame.
        if (buttonSpriteIdArray[index] == humenSpriteArray[clickTime].spriteId)
        {
            clickTime = clickTime + 1;
        }
        else
        {
            timeController.stopTime();
            ChangeGameState(GameState.stop);
            StartCoroutine(showHumen());
            return;
        }
        if(clickTime == 3)
        {
            timeController.stopTime();
            ChangeGameState(GameState.stop);
            StartCoroutine(ShowCaptionLevel());
        }
    }

    private IEnumerator showHumen()
    {
        // Hiding the doors shows the figures behind them for a second before the warning caption.
        leftDoorObject.renderer.enabled = false;
        rightDoorObject.renderer.enabled = false;
        yield return new WaitForSeconds(1f);
        captionController.startWarn();
    }

    private IEnumerator ShowCaptionLevel()
    {
        bool isFast = false;
        float waitTime = 1f;
        // The last five rounds, totalTime 4 to 0, use the fast caption and a 0.3-second pause.
        if (totalTime < 5)
        {
            isFast = true;
            waitTime = 0.3f;
        }
        MainController mainController = MainController.GetInstance();
        mainController.currentGameLevel = (int)GAME.CCSS;
        GameData data = mainController.gamedata[mainController.currentGameLevel];
        // Goals are divided by nine, the round count, so each round is rated against a ninth of
        // the goal. Example: with sGoal 18, a time up to 2 is perfect. Good has a strict upper
        // bound, so a time equal to eGoal / 9 is rated okay.
        if(timeController.durationTime <= (data.goal.sGoal / 9f))
        {
            captionController.startLevel(GameLevel.perfect, isFast);
        }else if(timeController.durationTime > (data.goal.sGoal / 9f) && timeController.durationTime <= (data.goal.bGoal/9f))
        {
            captionController.startLevel(GameLevel.great, isFast);
        }else if(timeController.durationTime > (data.goal.bGoal / 9f) && timeController.durationTime < (data.goal.eGoal/9f))
        {
            captionController.startLevel(GameLevel.good, isFast);
        }else
        {
            captionController.startLevel(GameLevel.okay, isFast);
        }
        yield return new WaitForSeconds(waitTime);
        StartGame();
    }

    /// <summary>
    /// The start state enables the buttons and starts the timer; any other state only disables the
    /// buttons.
    /// </summary>
    private void ChangeGameState(GameState state)
    {
        gameState = state;
        if (state == GameState.start)
        {
            timeController.startTime();
            changeButtonEnable(true);
        }
        else
        {
            changeButtonEnable(false);
        }
    }
}
