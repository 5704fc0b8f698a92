/*
 * Runs a nine-round game. Each round plays the teacher animation with the writing sound and resets
 * the button sprites. After one second it marks one to three random teachers as strict, starts the
 * timer and opens input. The player must press the button of every strict teacher. Pressing all of
 * them stops the timer and grades the round by its duration. Pressing a non-strict one stops the
 * timer and shows the warning. The final score passed on is the timer's overall time.
 */
using UnityEngine;
using System.Collections;

public class LSZTWBPMainController : MonoBehaviour {
    private TimeController timeController;
    private CaptionController captionController;
    private GameState gameState;
    private GameObject teacher;

    private tk2dSprite[] teacherArray;
    /// <summary>
    /// How many teachers are strict this round, from 1 to 3.
    /// </summary>
    private int strictTeacherNumber;
    /// <summary>
    /// One flag per teacher, indexed like the buttons: 1 for strict, 0 otherwise.
    /// </summary>
    private int[] strictTeacherArray;

    private int totalTime;
    /// <summary>
    /// Correct presses so far this round; the round completes when this equals strictTeacherNumber.
    /// </summary>
    private int clickTime;

    public delegate void ChangeButtonEnable(bool isEnable);
    public static event ChangeButtonEnable changeButtonEnable;
    public delegate void ChangeButtonGraph();
    public static event ChangeButtonGraph changeButtonGraph;
    public AudioClip writeClip;

    //============== Awake ==============
    private void Awake() {

        BackgroundMusicController.Instance.ChangePosition();
        
        // StartGame decrements before checking, so rounds run with values 8 down to 0.
        totalTime = 9;

        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();

        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();

        GameObject pauseAndResumeObject = (GameObject)Resources.Load("PauseAndResume");
        Instantiate(pauseAndResumeObject, pauseAndResumeObject.transform.position, Quaternion.identity);

        teacherArray = new tk2dSprite[3];
        teacherArray[0] = GameObject.Find("TeacherSprite0").GetComponent<tk2dSprite>();
        teacherArray[1] = GameObject.Find("TeacherSprite1").GetComponent<tk2dSprite>();
        teacherArray[2] = GameObject.Find("TeacherSprite2").GetComponent<tk2dSprite>();
        teacher = GameObject.Find("Teacher");
        strictTeacherArray = new int[3];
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

        //  reset teacher
        for (int i = 0; i < teacherArray.Length; i++) {
            tk2dSprite temp_teacher = teacherArray[i];
            temp_teacher.spriteId = temp_teacher.GetSpriteIdByName("18_teacher0");
        }
        teacher.animation.Play();

        
        // Resets every button sprite through the event raised to LSZTWBPButtonController.
        changeButtonGraph();    // reset button graph

        // Cleared before input opens so presses from the previous round do not count.
        clickTime = 0;
        AudioController.Instance.Play(writeClip);

        yield return new WaitForSeconds(1f);
        teacher.animation.Stop();
        CreateSwivelTeacher();
        
        timeController.startTime();
        ChangeGameState(GameState.start);
    }   //func end
    //============== JumpToCalculateScoreScene ==============
    private void JumpToCalculateScoreScene() {
        MainController.GetInstance().currentGameLevel = 17;
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        Application.LoadLevel("CalculateScoreScene");
    }   //func end

    //============== CreateSwivelTeacher ==============
    private void CreateSwivelTeacher() {

        // init
        for (int i = 0; i < teacherArray.Length; i++) {
            tk2dSprite temp_teacher = teacherArray[i];
            // Clears every flag so only this round's strict teachers are marked.
            strictTeacherArray[i] = 0;
            temp_teacher.spriteId = temp_teacher.GetSpriteIdByName("18_teacher2");
        }

        // create number of strict teacher
        strictTeacherNumber = Random.Range(1, 4);

        // create which teacher is strict
        switch (strictTeacherNumber) {
            case 1:
                int randomIndex = Random.Range(0, 3);
                strictTeacherArray[randomIndex] = 1;
                tk2dSprite tempStrictTeacher = teacherArray[randomIndex];
                tempStrictTeacher.spriteId = tempStrictTeacher.GetSpriteIdByName("18_teacher1");
                break;

            case 2:
                int firstIndex = Random.Range(0, 3);
                strictTeacherArray[firstIndex] = 1;
                tk2dSprite firstStrictTeacher = teacherArray[firstIndex];
                firstStrictTeacher.spriteId = firstStrictTeacher.GetSpriteIdByName("18_teacher1");

                int secondIndex = Random.Range(0, 3);
                // Rerolls until the second index differs, so two distinct teachers are marked.
                while (firstIndex == secondIndex) {
                    secondIndex = Random.Range(0, 3);
                }
                strictTeacherArray[secondIndex] = 1;
                tk2dSprite secondStrictTeacher = teacherArray[secondIndex];
                secondStrictTeacher.spriteId = secondStrictTeacher.GetSpriteIdByName("18_teacher1");
                break;

            case 3:
                for (int i = 0; i < teacherArray.Length; i++) {
                    tk2dSprite temp_teacher = teacherArray[i];
                    strictTeacherArray[i] = 1;
                    temp_teacher.spriteId = temp_teacher.GetSpriteIdByName("18_teacher1");
                }
                break;

            default:
                break;
        }

    }   //func end

    //============== ClickButton ==============
    public void ClickButton(int index) {

        // click when game state hasn't start
        if (gameState == GameState.stop) {
            return;
        }

        // A press on a strict teacher counts toward completion.
        if (strictTeacherArray[index] == 1) {
            clickTime++;
        } else {
            // A wrong press ends input for the round. clickTime is still below strictTeacherNumber
            // here, so the check below does not also grade the round.
            timeController.stopTime();
            ChangeGameState(GameState.stop);
            captionController.startWarn();
        }

        // Example: strict teachers at 0 and 2; the red press makes this 1, the blue press makes it
        // 2, which matches and ends the round.
        if (clickTime == strictTeacherNumber) {
            timeController.stopTime();
            ChangeGameState(GameState.stop);

            StartCoroutine(ShowCaptionLevel());
        }

    }   //func end

    //============== ShowCaptionLevel ==============
    private IEnumerator ShowCaptionLevel() {

        bool isFast = false;
        float waitTime = 1f;
        // The last five rounds (values 4 down to 0) get fast captions and a 0.3 second wait.
        if (totalTime < 5) {
            isFast = true;
            waitTime = 0.3f;
        }

        MainController mn = MainController.GetInstance();
        mn.currentGameLevel = 17;
        GameData gameData = mn.gamedata[mn.currentGameLevel];

        // Goals are totals for nine rounds, divided by 9 to compare with one round's time; a
        // shorter time grades higher.
        if (timeController.durationTime <= gameData.goal.sGoal / 9f) {
            captionController.startLevel(GameLevel.perfect, isFast);

        } else if (timeController.durationTime > gameData.goal.sGoal / 9f && timeController.durationTime <= gameData.goal.bGoal / 9f) {
            captionController.startLevel(GameLevel.great, isFast);

        } else if (timeController.durationTime > gameData.goal.bGoal / 9f && timeController.durationTime < gameData.goal.eGoal / 9f) {
            captionController.startLevel(GameLevel.good, isFast);

        } else {
            captionController.startLevel(GameLevel.okay, isFast);
        }

        yield return new WaitForSeconds(waitTime);

        StartCoroutine(StartGame());

    }   //func end

    //============== ChangeGameState ==============
    private void ChangeGameState(GameState state) {
        gameState = state;

        // Listeners get true only for start, so every other state disables all three buttons.
        if (state == GameState.start) {
            changeButtonEnable(true);
        } else {
            changeButtonEnable(false);
        }
    }   //func end


}
