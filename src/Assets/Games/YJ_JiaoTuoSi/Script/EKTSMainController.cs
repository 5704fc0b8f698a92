/*
 * Runs a timing minigame as a chain of coroutines. After the ready-go caption and the strength
 * gauge sliding in, each round shrinks the red target band and makes the cayman vibrate while the
 * bird flies in. It then tweens a pointer upward and opens input. ClickButton freezes the pointer,
 * scores its distance to the band, and starts Win or Lose. Both lead to ShowCaptionLevel, which
 * grades the round and calls StartGame again. totalTime limits this to six rounds before the score
 * scene loads. Input enabling is broadcast to listeners through the static changeButtonEnable
 * event raised by ChangeGameState.
 */
using UnityEngine;
using System.Collections;

public class EKTSMainController : MonoBehaviour {
    private GameState gameState;
    private CaptionController captionController;
    private EKTSTextController textController;
    private GameObject birdObject;
    private GameObject caymanObject;
    private GameObject strengthObject;
    private GameObject strengthPointer;
    private GameObject featherObject;
    private Vector3 rotatePosition;
    private Vector3 PointerPosition;
    /// <summary>
    /// Cleared before CaymanVibrate starts and set by Win or Lose. The vibrate loop only checks it
    /// between full 0.2 second cycles.
    /// </summary>
    public bool stopVibrate;
    private tk2dSprite strengthRed;
    /// <summary>
    /// Y scale of the red band. It starts at 0.7 and StartGame cuts it by 0.1 each round, so the
    /// band is 0.6 high in the first round and about 0.1 in the sixth.
    /// </summary>
    private float strengthRedScale;
    /// <summary>
    /// Rounds left. StartGame decrements it before checking, so rounds run with values 5 down to 0,
    /// and the seventh call (value -1) ends the game.
    /// </summary>
    private int totalTime;
    public delegate void ChangeButtonEnable(bool isEnable);
    /// <summary>
    /// Raised with true only when the state becomes start, and with false otherwise.
    /// </summary>
    public static event ChangeButtonEnable changeButtonEnable;
    public AudioClip birdClip;

    //============== Awake ==============
    private void Awake() {
        totalTime = 6;
        strengthRedScale = 0.7f;

        BackgroundMusicController.Instance.ChangePosition();

        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();

        GameObject pauseAndResumeObject = (GameObject)Resources.Load("PauseAndResume");
        Instantiate(pauseAndResumeObject, pauseAndResumeObject.transform.position, Quaternion.identity);

        textController = GameObject.Find("ScoreText").GetComponent<EKTSTextController>();
        featherObject = GameObject.Find("Feather");
        birdObject = GameObject.Find("Cayman/BirdSprite");
        caymanObject = GameObject.Find("Cayman/CaymanSprite1");
        strengthObject = GameObject.Find("Strength");
        strengthPointer = GameObject.Find("Strength/StrengthPointer");
        strengthRed = GameObject.Find("Strength/StrengthRed").GetComponent<tk2dSprite>();

        rotatePosition = GameObject.Find("RotatePosition").transform.position;
        // Rest position of the pointer, captured before any tween, so StrengthPointerMove(false)
        // can return it here after each round.
        PointerPosition = strengthPointer.transform.position;

    }   //func end

    //============== Start ==============
    private void Start() {
        // Input starts disabled so presses during the ready-go caption are ignored by ClickButton.
        ChangeGameState(GameState.stop);
        StartCoroutine(PlayReayGoAnimation());
    }   //func end

    //============== PlayReayGoAnimation ==============
    private IEnumerator PlayReayGoAnimation() {
        captionController.startReadyGo();
        yield return new WaitForSeconds(1.5f);
        ShowStrength();
        // Gives the one second gauge slide from ShowStrength time to finish before the first round
        // starts.
        yield return new WaitForSeconds(1f);
        StartCoroutine(StartGame());
    }   //func end

    //============== JumpToCalculateScoreScene ==============
    private void JumpToCalculateScoreScene() {
        MainController.GetInstance().currentGameLevel = 16;
        MainController.GetInstance().SetCurrentScore(textController.totalScore);
        Application.LoadLevel("CalculateScoreScene");
    }   //func end

    //============== StartGame ==============
    private IEnumerator StartGame() {
        // Decrement first; the check below ends the game once six rounds have been played.
        totalTime--;
        if (totalTime < 0) {
            JumpToCalculateScoreScene();
            yield break;
        }

        strengthRedScale -= 0.1f;
        strengthRed.scale = new Vector3(strengthRed.scale.x, strengthRedScale, strengthRed.scale.z);

        // Once the band's y scale has fallen to about 0.4 after the per-round cuts, the band's
        // first child is hidden for the remaining rounds.
        if (strengthRed.scale.y <= 0.4f) {
            strengthRed.gameObject.transform.GetChild(0).gameObject.renderer.enabled = false;
        }

        // reset cayman
        if (caymanObject.transform.eulerAngles.z != 0f) {
            caymanObject.transform.RotateAround(rotatePosition, Vector3.forward, -40f);
        }

        AudioController.Instance.Play(birdClip);

        birdObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        birdObject.renderer.enabled = true;
        stopVibrate = false;
        // Vibration runs alongside the bird animation until Win or Lose sets stopVibrate.
        StartCoroutine(CaymanVibrate());
        birdObject.animation.Play("BirdFlyAnimation");

        // Lets the bird animation play before the pointer starts rising and presses are accepted.
        yield return new WaitForSeconds(1.5f);
        StrengthPointerMove(true);
        ChangeGameState(GameState.start);
    }   //func end

    //============== ClickButton ==============
    public void ClickButton() {

        // click when game state hasn't start
        if (gameState == GameState.stop) {
            return;
        }

        // Disable input first, then stop the tween, so the position measured below is where the
        // pointer was at the press.
        ChangeGameState(GameState.stop);
        iTween.Stop(strengthPointer);

        // Vertical gap from the pointer up to the band's centre. It is positive when the pointer
        // is below the centre.
        float distance = strengthRed.transform.position.y - strengthPointer.transform.position.y;

        if (distance > 0) {

            // Subtracting half the band height gives the gap to the band's lower edge; a negative
            // value means the pointer is inside the band.
            distance -= strengthRed.GetBounds().size.y / 2f;

            if (distance > 200) {
                textController.ShowScore(0);
                StartCoroutine(Lose());

            } else if (distance < 0) {
                textController.ShowScore(100);
                StartCoroutine(Win());

            } else {
                // The cast binds before the division, so this is integer division. Example: a gap
                // of 71.8 gives 71/2 = 35 and a score of 65. A partial score still counts as a
                // loss.
                textController.ShowScore(100 - (int)distance / 2);
                StartCoroutine(Lose());
            }

        } else if (distance < 0) {

            // Pointer above the centre: this becomes the gap above the centre minus half the band
            // height. A negative value means inside the band and a full score; anything above the
            // band scores 0.
            distance = -distance - strengthRed.GetBounds().size.y / 2f;

            if (distance < 0) {
                textController.ShowScore(100);
                StartCoroutine(Win());
            } else {
                textController.ShowScore(0);
                StartCoroutine(Lose());
            }

        }

    }   //func end

    //============== Win ==============
    private IEnumerator Win() {

        birdObject.animation.Play("BirdLive");

        // Keeps the vibration going for a moment while BirdLive starts.
        yield return new WaitForSeconds(0.1f);
        stopVibrate = true;
        StartCoroutine(ShowCaptionLevel());
    }   //func end

    //============== Lose ==============
    private IEnumerator Lose() {

        // On a loss the cayman stops at once. The bird is hidden after 0.05 seconds, and the
        // feather animation plays 0.2 seconds after that.
        stopVibrate = true;

        yield return new WaitForSeconds(0.05f);

        birdObject.renderer.enabled = false;

        yield return new WaitForSeconds(0.2f);

        featherObject.animation.Play();
        StartCoroutine(ShowCaptionLevel());
    }   //func end

    //============== ShowStrength ==============
    private void ShowStrength() {

        Hashtable hash = new Hashtable();
        hash.Add("easeType", iTween.EaseType.easeOutBounce);
        hash.Add("time", 1f);
        hash.Add("delay", 0f);
        hash.Add("lookType", "none");

        // Slides the gauge 160 units right of wherever it currently is, with a bouncing ease over
        // one second.
        Vector3 to = new Vector3(strengthObject.transform.position.x + 160, strengthObject.transform.position.y, strengthObject.transform.position.z);
        hash.Add("position", to);

        iTween.MoveTo(strengthObject, hash);

    }   //func end

    //============== StrengthPointerMove ==============
    private void StrengthPointerMove(bool isShow) {

        float time = 0.8f;

        Hashtable hash = new Hashtable();
        // With easeInQuad the pointer speeds up as it rises over the 0.8 seconds.
        hash.Add("easeType", iTween.EaseType.easeInQuad);
        hash.Add("time", time);
        hash.Add("delay", 0f);
        hash.Add("lookType", "none");

        Vector3 to;
        if (isShow) {
            // Only the upward move has a completion callback. If the pointer finishes its 500-unit
            // climb unpressed, ShowWarn runs; a press calls iTween.Stop first, so the callback
            // does not fire.
            hash.Add("oncomplete", "ShowWarn");
            hash.Add("oncompletetarget", gameObject);
            to = new Vector3(strengthPointer.transform.position.x,
                                                strengthPointer.transform.position.y + 500, strengthPointer.transform.position.z);
        } else {
            // Returns only y to the stored rest height and keeps the current x and z.
            to = new Vector3(strengthPointer.transform.position.x, PointerPosition.y, strengthPointer.transform.position.z);
        }

        hash.Add("position", to);

        iTween.MoveTo(strengthPointer, hash);
    }   //func end

    //============== ShowWarn ==============
    private void ShowWarn() {
        // Closes input and shows the warning caption when the pointer topped out.
        ChangeGameState(GameState.stop);
        captionController.startWarn();
    }   //func end

    //============== CaymanVibrate ==============
    private IEnumerator CaymanVibrate() {
            while (!stopVibrate) {
                Debug.Log("Vibrate");
                // Each cycle tilts -2 degrees then +2 degrees, netting zero, so the loop always
                // exits at the angle it started from.
                caymanObject.transform.RotateAround(rotatePosition, Vector3.forward, -2f);
                yield return new WaitForSeconds(0.1f);
                caymanObject.transform.RotateAround(rotatePosition, Vector3.forward, 2f);
                yield return new WaitForSeconds(0.1f);
        }
        // reset
        caymanObject.transform.RotateAround(rotatePosition, Vector3.forward, 40f);
    }   //func end

    //============== ChangeGameState ==============
    private void ChangeGameState(GameState state) {
        gameState = state;

        if (state == GameState.start) {
            changeButtonEnable(true);
        } else {
            changeButtonEnable(false);
        }
    }   //func end

    //============== ShowCaptionLevel ==============
    private IEnumerator ShowCaptionLevel() {
        // The pointer's return takes 0.8 seconds, matching the wait below before grading.
        StrengthPointerMove(false);

        yield return new WaitForSeconds(0.8f);

        bool isFast = false;
        float waitTime = 1f;
        // In the last round (totalTime 0) the caption plays fast and the wait before StartGame
        // shrinks to 0.3 seconds.
        if (totalTime <= 0) {
            isFast = true;
            waitTime = 0.3f;
        }

        MainController mn = MainController.GetInstance();
        mn.currentGameLevel = 16;
        // Goals are totals for six rounds, divided by 6 to compare with one round's score.
        // Example: an sGoal of 540 needs 90 or more for perfect.
        GameData gameData = mn.gamedata[mn.currentGameLevel];

        if (textController.currentScore >= gameData.goal.sGoal / 6f) {
            captionController.startLevel(GameLevel.perfect, isFast);

        } else if (textController.currentScore < gameData.goal.sGoal / 6f && textController.currentScore >= gameData.goal.bGoal / 6f) {
            captionController.startLevel(GameLevel.great, isFast);

        } else if (textController.currentScore < gameData.goal.bGoal / 6f && textController.currentScore > gameData.goal.eGoal / 6f) {
            captionController.startLevel(GameLevel.good, isFast);

        } else {
            captionController.startLevel(GameLevel.okay, isFast);
        }

        yield return new WaitForSeconds(waitTime);
        // Starts the next round, which ends the game if no rounds are left.
        StartCoroutine(StartGame());

    }   //func end
}
