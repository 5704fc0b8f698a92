/*
 * Runs a thirteen-round arrow game. Each round spawns a row of random arrow sprites under the
 * Direction container, slides the row right with iTween, and scores button presses by how close
 * the current arrow is to the center sprite. ClickButton walks the arrows in order through
 * clickTime. A round ends when the slide completes or every arrow has been pressed;
 * ShowCaptionLevel then grades it and calls StartGame again, and the summed score is sent to the
 * score scene after the last round.
 */
using UnityEngine;
using System.Collections;

public class BRTWMainController : MonoBehaviour {
    private GameState gameState;
    private CaptionController captionController;

    private GameObject allDirection;
    private GameObject centerObject;
    private tk2dSpriteAnimator danceSprite;

    private GameObject directionPrefab;
    private GameObject[] directionObjectArray;
    private string[] directionNameArray = new string[] { "24_leftDirection", "24_upDirection", "24_rightDirection" };
    private string[] danceNameArray = new string[] { "left", "up", "right" };

    private tk2dTextMesh scoreText;

    private int[] directionIndexArray;
    private int distance;
    /// <summary>
    /// Arrow count per round, read at 13 - totalTime. Because totalTime starts at 14, the first
    /// round reads index 0 (3 arrows) and the thirteenth reads index 12 (10 arrows).
    /// </summary>
    private int[] dirNumberArray = new int[] { 3, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10 };
    private int totalTime=13+1;
    private int clickTime;

    private int totalScore;
    private int currentScore;


    public AudioClip wrongClip;

    public delegate void ChangeButtonEnable(bool isEnable);
    public static event ChangeButtonEnable changeButtonEnable;

    void Awake() {

        BackgroundMusicController.Instance.ChangePosition();

        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();

        GameObject pauseAndReume = Resources.Load("PauseAndResume") as GameObject;
        GameObject.Instantiate(pauseAndReume, pauseAndReume.transform.position, Quaternion.identity);

        directionPrefab = Resources.Load("DirectionPrefab") as GameObject;
        allDirection = GameObject.Find("Direction");


        scoreText = GameObject.Find("ScoreText").GetComponent<tk2dTextMesh>();
        totalScore = 0;
        currentScore = 0;

        centerObject = GameObject.Find("CenterSprite");
        danceSprite = GameObject.Find("DanceSprite").GetComponent<tk2dSpriteAnimator>();
    }

    void Start() {
        ChangeGameState(GameState.stop);
        StartCoroutine(PlayReadyGoAnimation());
    }

    private IEnumerator PlayReadyGoAnimation() {
        captionController.startReadyGo();
        yield return new WaitForSeconds(1.5f);
        StartGame();
    }

    void StartGame() {
        // The finished round's score is added before the end check so the last round is counted.
        // On the first call currentScore is still 0.
        totalScore = totalScore + currentScore;
        totalTime--;
        if (totalTime < 1) {
            JumpToCalculateScoreScene();
            return;
        }
        // Stops a wrong-press blink left over from the previous round; otherwise the coroutine
        // would keep recolouring an arrow that is destroyed just below.
        StopCoroutine("ShowBadDir");
        if (directionObjectArray != null) {
            for (int i = 0; i < directionObjectArray.Length; i++) {
                GameObject dir = directionObjectArray[i];
                if (dir != null) {
                    GameObject.Destroy(dir);
                }
            }
        }
        // Moves the container back to x 0, undoing the previous round's slide while keeping z.
        allDirection.transform.position = new Vector3(0, 0, allDirection.transform.position.z);

        clickTime = 0;
        currentScore = 0;
        int number = dirNumberArray[13 - totalTime];

        // The slide length is the row length plus 640 units: for 3 arrows it is 3 * 100 + 640 =
        // 940.
        distance = number * 100 + 640;
        directionIndexArray = new int[number];
        directionObjectArray = new GameObject[number];
        for (int i = 0; i < number; i++) {
            // Arrows are placed 100 units apart going left from the prefab's position, so arrow 0
            // is the rightmost and is the first one pressed.
            Vector3 firstDirectionPosition = new Vector3(directionPrefab.transform.position.x - i * 100, directionPrefab.transform.position.y, directionPrefab.transform.position.z);
            GameObject Direction = GameObject.Instantiate(directionPrefab, firstDirectionPosition, Quaternion.identity) as GameObject;
            Direction.transform.parent = allDirection.transform;
            tk2dSprite dirSprite = Direction.GetComponent<tk2dSprite>();
            int temp = Random.Range(0, 3);
            dirSprite.spriteId = dirSprite.GetSpriteIdByName(directionNameArray[temp]);
            directionIndexArray[i] = temp;
            directionObjectArray[i] = Direction;
        }

        StartCoroutine(DirectionMove());
    }

    private void JumpToCalculateScoreScene() {
        MainController.GetInstance().currentGameLevel = 23;
        MainController.GetInstance().SetCurrentScore(totalScore);
        Application.LoadLevel("CalculateScoreScene");
    }

    IEnumerator DirectionMove() {
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("NamedValueColor", "_SpecColor");
        args.Add("time", 5.0f); //time zoom time
        args.Add("delay", 0);
        args.Add("lookType", "none");
        args.Add("oncomplete", "StopGame");
        args.Add("oncompletetarget", gameObject);

        Vector3 amount = new Vector3(distance, 0, 0);
        args.Add("amount", amount);
        // The move always takes 5 seconds whatever the arrow count, so longer rows slide faster.
        // On completion iTween calls StopGame on this object.
        iTween.MoveAdd(allDirection, args);

        yield return new WaitForSeconds(0.3f);
        ChangeGameState(GameState.start);
    }

    void StopGame() {
        ChangeGameState(GameState.stop);
        StartCoroutine(ShowCaptionLevel());
    }

    public void ClickButton(int index) {
        if (gameState == GameState.stop) {
            return;
        }
        // Every press, right or wrong, uses up the next arrow in order. A wrong press only blinks
        // that arrow and adds no score.
        if (index == directionIndexArray[clickTime]) {
            danceSprite.Play(danceNameArray[index]);
            StopCoroutine("ShowScoreText");
            // Started by name so the previous run can be stopped by name. clickTime is passed by
            // value because it is incremented just below.
            StartCoroutine("ShowScoreText", clickTime);
        }
        else {
            AudioController.Instance.Play(wrongClip);
            // ShowBadDir reads clickTime before its first yield, which runs inside StartCoroutine,
            // so it picks up the wrongly pressed arrow before the increment.
            StartCoroutine("ShowBadDir");
        }
        clickTime++;
        if (clickTime == directionObjectArray.Length) {
            StopGame();
        }
    }

    IEnumerator ShowScoreText(int temp_clickTime) {
        int temp_score = 0;
        // The score drops one point per 10 units of horizontal distance from the center. A
        // distance of 37.5 gives 10 - 37 / 10 = 7, and a distance of 100 or more gives 0.
        float temp_dis = Mathf.Abs(centerObject.transform.position.x - directionObjectArray[temp_clickTime].transform.position.x);
        if (temp_dis < 100) {
            temp_score = 10 - (int)temp_dis / 10;
        }
        currentScore = currentScore + temp_score;
        scoreText.text = temp_score.ToString();
        scoreText.Commit();

        scoreText.transform.position = new Vector3(directionObjectArray[temp_clickTime].transform.position.x, scoreText.transform.position.y, scoreText.transform.position.z); ;
        scoreText.renderer.enabled = true;
        directionObjectArray[temp_clickTime].transform.localScale = new Vector3(2, 2, 1);
        Destroy(directionObjectArray[temp_clickTime], 0.1f);
        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(1.0f);
        scoreText.renderer.enabled = false;
    }

    IEnumerator ShowBadDir() {
        GameObject temp_object = directionObjectArray[clickTime];
        int blinkCount = 5;
        while (blinkCount > 0) {
            temp_object.GetComponent<tk2dSprite>().color = Color.red;
            yield return new WaitForSeconds(0.3f);
            temp_object.GetComponent<tk2dSprite>().color = Color.white;
            blinkCount--;
            yield return new WaitForSeconds(0.3f);
        }
    }

    IEnumerator ShowCaptionLevel() {
        // Halts the slide, so a round ended early by pressing every arrow does not also get the
        // tween's StopGame callback.
        iTween.Stop(allDirection);
        yield return new WaitForSeconds(0.2f);

        bool isFast = false;
        float waitTime = 1.0f;

        // totalTime 1 means the thirteenth round has just ended, so the caption plays fast and the
        // next StartGame call comes after 0.3 seconds.
        if (totalTime <= 1 ) {
            isFast = true;
            waitTime = 0.3f;
        }

        MainController control = MainController.GetInstance();
        control.currentGameLevel = 23;
        GameData data = control.gamedata[control.currentGameLevel];

        // Each goal is scaled by this round's arrow count divided by 87. For example, sGoal 870
        // with 5 arrows gives a perfect threshold of 50. A score exactly equal to eGoal's share
        // falls to okay.
        if (currentScore >= data.goal.sGoal / 87f * dirNumberArray[13 - totalTime]) {
            captionController.startLevel(GameLevel.perfect, isFast);
        }
        else if (currentScore < data.goal.sGoal / 87f * dirNumberArray[13 - totalTime] && currentScore >= data.goal.bGoal / 87f * dirNumberArray[13 - totalTime]) {
            captionController.startLevel(GameLevel.great, isFast);
        }
        else if (currentScore < data.goal.bGoal / 87f * dirNumberArray[13 - totalTime] && currentScore > data.goal.eGoal / 87f * dirNumberArray[13 - totalTime]) {
            captionController.startLevel(GameLevel.good, isFast);
        }
        else {
            captionController.startLevel(GameLevel.okay, isFast);
        }

        yield return new WaitForSeconds(waitTime);
        StartGame();
    }

    void ChangeGameState(GameState state) {
        gameState = state;
        if (state == GameState.start) {
            BRTWMainController.changeButtonEnable(true);
        }
        else {
            BRTWMainController.changeButtonEnable(false);
        }
    }
}
