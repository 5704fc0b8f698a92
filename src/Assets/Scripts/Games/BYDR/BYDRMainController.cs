/*
 * Runs a twelve-round reaction game. Each round plays free-flight animations on three flies, then
 * after a random 0.8 to 1.5 seconds lands one random fly, starts the timer and opens input. A
 * right button press followed by device motion reaches SlapFly, which stops the timer, plays the
 * slap and starts ShowCaptionLevel. ShowCaptionLevel grades the round's duration and starts the
 * next round. A wrong button stops the timer and shows the warning. The final score passed on is
 * the timer's overall time.
 */
using UnityEngine;
using System.Collections;

public class BYDRMainController : MonoBehaviour {
    private CaptionController captionController;
    private TimeController timeController;
    private tk2dSpriteAnimator[] flySpriteArray;
    private tk2dSpriteAnimator[] racketSpriteArray;
    /// <summary>
    /// Rest positions of the rackets, captured in Awake and restored every round because SlapFly
    /// lifts the chosen racket 250 units.
    /// </summary>
    private Vector3[] racketPositionArray;
    /// <summary>
    /// Index 0 to 2 of the landed fly; index i ties together fly i, racket i and button i.
    /// </summary>
    private int randomFlyIndex;
    private int clickFlyIndex;
    private float durationTime;
    /// <summary>
    /// Rounds left. It starts at 12 and StartGame decrements it before checking, so rounds run with
    /// values 11 down to 0.
    /// </summary>
    private int totalTime;
    public AudioClip flyClip;
    public AudioClip slapClip;
    public delegate void ChangeButtonEnable(bool isEnable);
    public static event ChangeButtonEnable changeButtonEnable;

    //============== Awake ==============
    private void Awake() {

        totalTime = 12;

        BackgroundMusicController.Instance.ChangePosition();
        
        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();

        GameObject pauseAndResumeObject = (GameObject)Resources.Load("PauseAndResume");
        Instantiate(pauseAndResumeObject, pauseAndResumeObject.transform.position, Quaternion.identity);

        flySpriteArray = new tk2dSpriteAnimator[3];
        for (int i = 0; i < flySpriteArray.Length; i++) {
            // Objects are found by name with suffixes 0 to 2, so the scene must hold all three of
            // each.
            flySpriteArray[i] = GameObject.Find("FlyAnimatedSprite" + i).GetComponent<tk2dSpriteAnimator>();
        }

        racketPositionArray = new Vector3[3];
        racketSpriteArray = new tk2dSpriteAnimator[3];
        for (int i = 0; i < racketSpriteArray.Length; i++) {
            racketSpriteArray[i] = GameObject.Find("Racket/RacketSprite" + i).GetComponent<tk2dSpriteAnimator>();
            racketPositionArray[i] = racketSpriteArray[i].transform.position;
        }

    }   //func end

    //============== Start ==============
    private void Start() {
        ChangeGameState(GameState.stop);
        StartCoroutine(PlayReayGoAnimation());
    }   //func end

    //============== PlayReayGoAnimation ==============
    private IEnumerator PlayReayGoAnimation() {
        captionController.startReadyGo();
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(StartGame());
    }   //func end

    //============== StartGame ==============
    private IEnumerator StartGame() {
        totalTime--;

        if (totalTime < 0) {
            JumpToCalculateScoreScene();
            yield break;
        }

        for (int i = 0; i < flySpriteArray.Length; i++) {
            flySpriteArray[i].animation.Play("FlyFreedomAnimation" + i);
            flySpriteArray[i].Play("flyFreedom");
        }

        for (int i = 0; i < racketSpriteArray.Length; i++) {
            // Shows again the fly that SlapFly hid in the previous round and puts its racket back.
            flySpriteArray[i].renderer.enabled = true;
            racketSpriteArray[i].transform.position = racketPositionArray[i];
            racketSpriteArray[i].Play("up");
        }

        // The float Range gives a delay from 0.8 to 1.5 seconds. The int Range excludes 3, so the
        // index is 0, 1 or 2.
        durationTime = Random.Range(0.8f, 1.5f);

        randomFlyIndex = Random.Range(0, 3);

        AudioController.Instance.Play(flyClip);

        yield return new WaitForSeconds(durationTime);
        
        flySpriteArray[randomFlyIndex].animation.Play("FlyDownAnimation" + randomFlyIndex);

        // Lets the landing animation start before the buzz stops and the fly switches to its
        // stopped sprite animation.
        yield return new WaitForSeconds(0.1f);
        AudioController.Instance.Stop();

        flySpriteArray[randomFlyIndex].Play("flyStop");

        timeController.startTime();
        ChangeGameState(GameState.start);
    }   //func end

    //============== ClickButton ==============
    public bool ClickButton(int index) {
        bool isRight = false;
        // A right press does not stop the timer, so the measured time runs until the motion that
        // triggers SlapFly.
        if(index == randomFlyIndex) {
            isRight = true;
        }
        else {
            // A wrong press stops the timer, disables input and shows the warning caption.
            timeController.stopTime();
            ChangeGameState(GameState.stop);
            captionController.startWarn();
        }
        return isRight;
    }   //func end

    //============== SlapFly ==============
    public void SlapFly() {
        timeController.stopTime();
        ChangeGameState(GameState.stop);
        
        AudioController.Instance.Play(slapClip);

        tk2dSpriteAnimator tempRacket = racketSpriteArray[randomFlyIndex];
        // Lifts the chosen racket 250 units before playing its slap animation.
        tempRacket.transform.position = new Vector3(tempRacket.transform.position.x, tempRacket.transform.position.y + 250, tempRacket.transform.position.z);

        tempRacket.Play("slap");
        flySpriteArray[randomFlyIndex].renderer.enabled = false;
        StartCoroutine(ShowCaptionLevel());
    }   //func end

    //============== JumpToCalculateScoreScene ==============
    private void JumpToCalculateScoreScene() {
        MainController.GetInstance().currentGameLevel = 18;
        // Level 18's score is the timer's accumulated overall time, not a point total.
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        Application.LoadLevel("CalculateScoreScene");
    }   //func end

    //============== ShowCaptionLevel ==============
    private IEnumerator ShowCaptionLevel() {
        yield return new WaitForSeconds(0.5f);

        bool isFast = false;
        float waitTime = 1f;
        // totalTime below 5 covers the last five rounds (values 4 down to 0), which get fast
        // captions and a 0.3 second wait.
        if (totalTime < 5) {
            isFast = true;
            waitTime = 0.3f;
        }

        MainController mn = MainController.GetInstance();
        mn.currentGameLevel = 18;
        GameData gameData = mn.gamedata[mn.currentGameLevel];

        // Goals are totals for twelve rounds, divided by 12 to compare with one round's time;
        // lower is better. Example: an sGoal of 12 means 1.0 second or less is perfect.
        if (timeController.durationTime <= gameData.goal.sGoal / 12f) {
            captionController.startLevel(GameLevel.perfect, isFast);

        } else if (timeController.durationTime > gameData.goal.sGoal / 12f && timeController.durationTime <= gameData.goal.bGoal / 12f) {
            captionController.startLevel(GameLevel.great, isFast);

        } else if (timeController.durationTime > gameData.goal.bGoal / 12f && timeController.durationTime < gameData.goal.eGoal / 12f) {
            captionController.startLevel(GameLevel.good, isFast);

        } else {
            captionController.startLevel(GameLevel.okay, isFast);
        }

        yield return new WaitForSeconds(waitTime);

        StartCoroutine(StartGame());

    }   //func end

    //============== ChangeGameState ==============
    private void ChangeGameState(GameState state) {
        // Entering start also starts the timer.
        if (state == GameState.start) {
            timeController.startTime();
            changeButtonEnable(true);
        } else {
            changeButtonEnable(false);
        }

    }   //func end


}
