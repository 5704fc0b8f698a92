/*
 * Runs an eight-round game. In each round a plane showing random animals of three kinds flies
 * across. Then presses on the three animal buttons are checked by ClickButton against how many
 * animals of each kind were shown. StartGame fills the sprites and per-kind counts, AirPlaneFlight
 * moves the plane, and its iTween callback starts the timer and enables input. A press exceeding a
 * count ends the round with a warning, while enough valid presses stop the timer and grade the
 * elapsed time; the timer's overall time becomes the final score.
 */
using UnityEngine;
using System.Collections;

public class YJSKJDWMainController : MonoBehaviour {
    private GameState gameState;
    private CaptionController captionController;
    private TimeController timeController; //计时器

    private GameObject[] animalButtonArray;
    private tk2dSprite[] showAnimalSpriteArray;
    private tk2dSprite[] animalSpriteArray;
    /// <summary>
    /// Count of shown animals per kind, indexed like animalNameArray and like the button index
    /// passed to ClickButton. It is rebuilt every round.
    /// </summary>
    private int[] animalNumberArray=new int[3];
    private string[] animalNameArray = new string[] { "23_animal0", "23_animal1", "23_animal2" };

    private GameObject showAirPlane;
    private GameObject airPlane;
    /// <summary>
    /// Flight duration, reduced by 0.15 seconds before each round: 1.85 in the first round down to
    /// 0.8 in the eighth.
    /// </summary>
    private float flightTime;
    private int totalAnimalNumber;
    private Vector3 originalAirPlanePosition;
    private bool isLose;
    private int totalClickTime;
    private int totalTime;

    public AudioClip planeClip;

    public delegate void ChangeButtonEnable(bool isEnable);
    public static event ChangeButtonEnable changeButtonEnable;

    public delegate void HideTextValue();
    public static event HideTextValue hideText;

    void Awake() {
        BackgroundMusicController.Instance.ChangePosition();
        // StartGame decrements before use, so rounds run with totalTime 7 down to 0, and the call
        // that reaches -1 ends the game.
        totalTime = 8;
        totalAnimalNumber = 0;
        flightTime = 2.0f;
        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
        GameObject pauseAndReume = Resources.Load("PauseAndResume") as GameObject;
        GameObject.Instantiate(pauseAndReume, pauseAndReume.transform.position, Quaternion.identity);

        airPlane = GameObject.Find("AirPlaneSprite");
        showAirPlane = GameObject.Find("ShowAirPlaneSprite");
        animalSpriteArray = new tk2dSprite[5];
        for (int i=0;i<animalSpriteArray.Length;i++ ){
            animalSpriteArray[i]=GameObject.Find("AnimalSprite" + i).GetComponent<tk2dSprite>();            
        }

        showAnimalSpriteArray = new tk2dSprite[5];
        for (int j=0;j<showAnimalSpriteArray.Length;j++ ){
            showAnimalSpriteArray[j] = GameObject.Find("ShowAnimalSprite" + j).GetComponent<tk2dSprite>();
        }

        animalButtonArray = new GameObject[3];
        for (int k=0;k<animalButtonArray.Length;k++ ){
            animalButtonArray[k] = GameObject.Find("AnimalButton"+k);
        }

        originalAirPlanePosition = airPlane.transform.position;
    }

    void Start() {
        ChangeGameState(GameState.stop);
        StartCoroutine(PlayReayGoAnimation());
    }

    IEnumerator PlayReayGoAnimation() {
        captionController.startReadyGo();
        yield return new WaitForSeconds(1.5f);
        StartGame();
    }

    private void JumpToCalculateScoreScene() {
        MainController.GetInstance().currentGameLevel = 22;
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        Application.LoadLevel("CalculateScoreScene");
    }

    void StartGame() {
        totalTime--;
        // The animal count grows every two rounds: totalTime 7 and 6 give 2, 5 and 4 give 3, 3 and
        // 2 give 4, and 1 and 0 give 5.
        if (totalTime>=6 ) {
            totalAnimalNumber = 2;
        }
        else if (totalTime >= 4 && totalTime < 6) {
            totalAnimalNumber = 3;
        }
        else if (totalTime >= 2 && totalTime < 4) {
            totalAnimalNumber = 4;
        }
        else if (totalTime >=0&& totalTime < 2) {
            totalAnimalNumber = 5;
        }
        else {
            JumpToCalculateScoreScene();
            return;
        }

        YJSKJDWMainController.hideText();

        isLose = false;

        showAirPlane.renderer.enabled = false;
        for(int i=0;i<animalButtonArray.Length;i++){
            animalButtonArray[i].renderer.enabled = false;
        }
        // Every slot is first reset to the 23_window sprite, so slots beyond this round's count,
        // which the fill loop skips, do not keep the previous round's animal.
        for (int j=0;j<showAnimalSpriteArray.Length;j++ ){
            tk2dSprite animalSprite = showAnimalSpriteArray[j];
            animalSprite.renderer.enabled = false;
            animalSprite.spriteId = animalSprite.GetSpriteIdByName("23_window");
        }

        for (int k = 0; k < animalSpriteArray.Length; k++) {
            tk2dSprite animalSprite = animalSpriteArray[k];
            animalSprite.spriteId = animalSprite.GetSpriteIdByName("23_window");
        }

        for (int x = 0; x < animalNumberArray.Length; x++) {
            animalNumberArray[x] = 0;
        }

        // Only the first totalAnimalNumber slots get an animal, and both sprite sets get the same
        // random kind so the later reveal matches the flight. For example, kinds 0, 2, 0 give
        // animalNumberArray {2, 0, 1}.
        for (int l=0;l<totalAnimalNumber;l++ ){
            int temp_NameIndex = Random.Range(0, 3);
            tk2dSprite animalSprite1 = animalSpriteArray[l];
            animalSprite1.spriteId = animalSprite1.GetSpriteIdByName(animalNameArray[temp_NameIndex]);
            tk2dSprite animalSprite2 = showAnimalSpriteArray[l];
            animalSprite2.spriteId = animalSprite2.GetSpriteIdByName(animalNameArray[temp_NameIndex]);

            animalNumberArray[temp_NameIndex]++;
        }

        totalClickTime = 0;
        airPlane.transform.position = originalAirPlanePosition;
        flightTime = flightTime - 0.15f;
        AudioController.Instance.Play(planeClip);
        AirPlaneFlight();
    }

    void AirPlaneFlight() {
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", flightTime);
        args.Add("NamedValueColor", "_SpecColor");
        args.Add("delay", 0.0f);
        args.Add("lookType", "none");
        args.Add("oncomplete", "WaitForAnimationFinsih");
        args.Add("oncompletetarget", gameObject);
        
        Vector3 targetPosition = new Vector3(airPlane.transform.position.x-1900, airPlane.transform.position.y, airPlane.transform.position.z);
        args.Add("position", targetPosition);
        iTween.MoveTo(airPlane, args);
    }

    void WaitForAnimationFinsih() {
        timeController.startTime();
        ChangeGameState(GameState.start);
        for(int i=0;i<animalButtonArray.Length;i++){
            animalButtonArray[i].renderer.enabled = true;
        }
    }

    public void ClickButton(int index,int number) {
        if (gameState == GameState.stop) {
            return;
        }

        // A press is invalid when number exceeds the real count of that kind: with two animals of
        // kind 0, number 2 passes and number 3 loses. A losing press stops the timer, blocks input
        // and does not add to totalClickTime.
        if (animalNumberArray[index] < number) {//如果点击的数量大于动物实际的数量
            isLose = true;
            timeController.stopTime();
            ChangeGameState(GameState.stop);
            StartCoroutine(ShowWarning(index));
        }
        else {
            totalClickTime++;
            ShowAnimalsButtonToBig(index);
        }
        // The round is won after as many valid presses as there are animals, whatever kinds those
        // presses were for.
        if (totalAnimalNumber == totalClickTime) {
            timeController.stopTime();
            StartCoroutine(CheckWin());
        }
    }

    IEnumerator CheckWin() {
        // Input is still enabled during this 0.2 second wait, so a losing press in the gap sets
        // isLose and cancels the win.
        yield return new WaitForSeconds(0.2f);
        if (!isLose) {            
            ChangeGameState(GameState.stop);
            StartCoroutine(ShowAnimalsAndHint(true));
        }
    }

    void ShowAnimalsButtonToBig(int index) {
        GameObject animalButton = animalButtonArray[index];
        // Stopping the button's tweens first lets quick repeated presses restart the pulse. The
        // button grows to 1.2 in 0.05 seconds, then ShowAnimalsBingoToSmall receives it through
        // oncompleteparams and returns it to scale 1.
        iTween.Stop(animalButton);
        animalButton.renderer.enabled = true;
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("NamedValueColor", "_SpecColor");
        args.Add("time", 0.05f); //time zoom time
        args.Add("delay", 0);
        args.Add("lookType", "none");
        args.Add("oncomplete", "ShowAnimalsBingoToSmall");
        args.Add("oncompleteparams", animalButton);
        args.Add("oncompletetarget", gameObject);
        Vector3 scale = new Vector3(1.2f, 1.2f, 1.2f);
        
        args.Add("scale", scale);
        iTween.ScaleTo(animalButton, args);
    }

    void ShowAnimalsBingoToSmall(GameObject temp_Bingo) {
        
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("NamedValueColor", "_SpecColor");
        args.Add("time", 0.05f); //time zoom time
        args.Add("delay", 0);
        args.Add("lookType", "none");
        Vector3 scale = new Vector3(1, 1, 1);

        args.Add("scale", scale);
        iTween.ScaleTo(temp_Bingo, args);
    }

    IEnumerator ShowWarning(int index) {
        GameObject tempObject = animalButtonArray[index];
        tempObject.renderer.enabled = true;
        // Eight toggles 0.1 seconds apart flash the wrong button. Because the number of flips is
        // even, the button ends visible, as it was set just above.
        int showTime = 8;
        while (showTime > 0) {
            tempObject.renderer.enabled = !tempObject.renderer.enabled;
            showTime--;
            yield return new WaitForSeconds(0.1f);
        }
        StartCoroutine(ShowAnimalsAndHint(false));
    }

    IEnumerator ShowAnimalsAndHint(bool isWin) {
        for (int i=0;i<showAnimalSpriteArray.Length;i++ ){
            showAnimalSpriteArray[i].renderer.enabled = true;
        }
        
        showAirPlane.renderer.enabled = true;
        // Both outcomes reveal the animals and the plane. A win continues to ShowCaptionLevel,
        // which grades the round and starts the next one; a loss shows the warning caption after
        // 0.5 seconds.
        if (isWin) {
            StartCoroutine(ShowCaptionLevel());
        }
        else {
            yield return new WaitForSeconds(0.5f);            
            captionController.startWarn();
        }
         
    }

    void ChangeGameState(GameState state) {
        gameState = state;
        if (state == GameState.start) {
            YJSKJDWMainController.changeButtonEnable(true);
        }
        else {
            YJSKJDWMainController.changeButtonEnable(false);
        }
    }

    IEnumerator ShowCaptionLevel() {
        yield return new WaitForSeconds(0.5f);

        bool isFast = false;
        float waitTime = 1.0f;

        // totalTime below 5 covers the last five rounds, which use the fast caption and a 0.3
        // second pause.
        if ( totalTime< 5) {
            isFast = true;
            waitTime = 0.3f;
        }


        MainController control = MainController.GetInstance();
        control.currentGameLevel = 22;
        GameData data = control.gamedata[control.currentGameLevel];

        // A lower duration earns a higher grade. Each goal is divided by 8, so sGoal 16 makes 2.0
        // seconds or less perfect. A duration exactly equal to eGoal / 8 drops to okay.
        if (timeController.durationTime <= data.goal.sGoal/8f) {
            captionController.startLevel(GameLevel.perfect, isFast);
        }
        else if(timeController.durationTime >data.goal.sGoal/8f && timeController.durationTime <= data.goal.bGoal/8f){
            captionController.startLevel(GameLevel.great, isFast);
        }
        else if(timeController.durationTime >data.goal.bGoal/8f && timeController.durationTime < data.goal.eGoal/8f){
            captionController.startLevel(GameLevel.good, isFast);
        }
        else {
            captionController.startLevel(GameLevel.okay, isFast);
        }

        yield return new WaitForSeconds(waitTime);
        StartGame();
    }
}
