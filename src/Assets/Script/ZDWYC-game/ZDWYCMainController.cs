/*
 * Runs a tap-counting round: after the ready-go caption and a 2 s wait, buttons are enabled and
 * the timer starts; each red or blue tap raises a counter shown in NumberText and moves the girl
 * sprite through two frames. At 10 taps the number and its child text fade out over 2 s. A yellow
 * tap stops play and succeeds only at exactly 37, moving to the score scene, while stopping short
 * or tapping past 37 shows the warning caption. Button state reaches the button controller through
 * the static changeButtonEnable event.
 */
using UnityEngine;
using System.Collections;

public class ZDWYCMainController : MonoBehaviour
{
    public delegate void ChangeButtonEnable(bool isEnable);
    public static event ChangeButtonEnable changeButtonEnable;

    private GameState gameState;
    /// <summary>
    /// Here totalTime is the tap count, starting at 0 and shown in NumberText.
    /// </summary>
    private int totalTime;

    private CaptionController captionController;
    private TimeController timeController;
    private tk2dSpriteAnimator handSprite;
    private tk2dSprite girlSprite;
    private tk2dTextMesh numberText;

    void Awake()
    {
        BackgroundMusicController.Instance.ChangePosition();
        this.totalTime = 0;
        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
        this.girlSprite = GameObject.Find("GirlSprite").GetComponent<tk2dSprite>();
        this.handSprite = GameObject.Find("HandSpriteAnimator").GetComponent<tk2dSpriteAnimator>();
        this.numberText = GameObject.Find("NumberText").GetComponent<tk2dTextMesh>();
        numberText.text = this.totalTime.ToString();
        numberText.Commit();
        GameObject pauseResumePrefab = Resources.Load("PauseAndResume") as GameObject;
        Instantiate(pauseResumePrefab, pauseResumePrefab.transform.position, Quaternion.identity);
    }
    void Start()
    {
        Debug.Log("start");
        ChangeGameState(GameState.stop);
        StartCoroutine(PlayReayGoAnimation());
    }
    private IEnumerator PlayReayGoAnimation()
    {
        captionController.startReadyGo();
        StartCoroutine(NumberTextMoveAnimation());
        // The 2 s covers the caption; NumberTextMoveAnimation runs alongside and starts its move
        // after 1 s.
        yield return new WaitForSeconds(2.0f);
        StartGame();
    }

    void StartGame()
    {
        ChangeGameState(GameState.start);
        timeController.startTime();
        Debug.Log("startGame");
    }
	
    public void ClickButton(int index)
    {
        if (gameState == GameState.stop)
        {
            return;
        }
        switch (index)
        {
            case 0:
                this.totalTime++;
                this.handSprite.Play("leftAnimation");
                // Started by name so ChangeGirlface can stop a pending ChangeGirlAngry by the same
                // name.
                StartCoroutine("ChangeGirlface", 0);
                numberText.text = this.totalTime.ToString ();
                numberText.Commit();
                break;
            case 1:
                this.totalTime++;
                this.handSprite.Play("rightAnimation");
                StartCoroutine("ChangeGirlface", 1);
                numberText.text = this.totalTime.ToString();
                numberText.Commit();
                break;
            case 2:
                CheckWinOrLose();
                break;
            default:
                break;
        }
        // Reaching exactly 10 starts the fade; the 38th red or blue tap stops the timer and
        // buttons and shows the warning.
        if (this.totalTime == 10)
        {
            StartCoroutine(TextAlphaChange());
        }
        else if (this.totalTime > 37)
        {
            timeController.stopTime();
            captionController.startWarn();
            ChangeGameState(GameState.stop);
        }
    }
    IEnumerator ChangeGirlface(int index)
    {
        // Stopping the pending angry frame keeps a quick second tap from being overwritten by the
        // previous tap's delayed frame; each tap shows girl2 or girl1 after 0.15 s, then girl4 or
        // girl3 after another 0.15 s.
        StopCoroutine("ChangeGirlAngry");
        yield return new WaitForSeconds(0.15f);
        switch (index)
        {
            case 0:
                girlSprite.spriteId = girlSprite.GetSpriteIdByName("06_girl2");
                StartCoroutine("ChangeGirlAngry", index);
                break;
            case 1: 
                girlSprite.spriteId = girlSprite.GetSpriteIdByName("06_girl1");
                StartCoroutine("ChangeGirlAngry", index);
                break;
        }
    }
    IEnumerator ChangeGirlAngry(int index)
    {
        yield return new WaitForSeconds(0.15f);
        switch (index)
        {
            case 0: 
                girlSprite.spriteId = girlSprite.GetSpriteIdByName("06_girl4");
                break;
            case 1:
                girlSprite.spriteId = girlSprite.GetSpriteIdByName("06_girl3");
                break;
        }
    }
    IEnumerator NumberTextMoveAnimation()
    {
        yield return new WaitForSeconds(1.0f);
        GameObject temp_textmesh = numberText.gameObject;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.easeOutBounce);
        args.Add("NamedValueColor", "_SpecColor");
        args.Add("time", 1.0f);
        args.Add("delay", 0);
        // The number rises 110 units with a bounce over 1 s.
        Vector3 position = new Vector3(temp_textmesh.transform.position.x, temp_textmesh.transform.position.y + 110, temp_textmesh.transform.position.z);
        args.Add("position", position);
        iTween.MoveTo(temp_textmesh, args);
    }
    void CheckWinOrLose()
    {
        // Play stops on every yellow tap; only a count of exactly 37 leads to the score scene, and
        // below 37 the warning caption shows.
        ChangeGameState(GameState.stop);
        timeController.stopTime();
        if (this.totalTime == 37)
        {
            JumpToCalculateScoreScene();
        }
        else if (this.totalTime < 37)
        {
            captionController.startWarn();
        }
    }
    IEnumerator TextAlphaChange()
    {
        tk2dTextMesh temp_textmesh = numberText.transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>();
        float alpha = 0.0f;
        float time = 2.0f;
        float beginTime = Time.time;
        // Both texts fade linearly from alpha 1 to 0 by time elapsed since the start; e.g. after
        // 0.5 s of the 2 s the alpha is 0.75.
        Color startColor0 = new Color(this.numberText.color.r, this.numberText.color.g, this.numberText.color.b, 1.0f);
        Color lastColor0 = new Color(this.numberText.color.r, this.numberText.color.g, this.numberText.color.b, alpha);
        Color startColor1 = new Color(temp_textmesh.color.r, temp_textmesh.color.g, temp_textmesh.color.b, 1.0f);
        Color lastColor1 = new Color(temp_textmesh.color.r, temp_textmesh.color.g, temp_textmesh.color.b, alpha);
        int i = 0;
        while (true)
        {
            yield return 1;
            float yTime = Time.time - beginTime;
            if (yTime > time)
            {
                break;
            }
            float smoothval = yTime / time;
            this.numberText.color = Color.Lerp(startColor0, lastColor0, smoothval);
            temp_textmesh.color = Color.Lerp(startColor1, lastColor1, smoothval);
            i++;
        }
    }
    void JumpToCalculateScoreScene()
    {
        // Stores the timer's overall time as the score for level index 5 and loads the score
        // scene.
        MainController.GetInstance().currentGameLevel = 5;
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        Application.LoadLevel("CalculateScoreScene");
    }
    /// <summary>
    /// gameState gates ClickButton, and the event mirrors it to the buttons.
    /// </summary>
    void ChangeGameState(GameState state)
    {
        gameState = state;
        Debug.Log(state);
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
