///////////////////////////////////////////
/// 名称：保卫打羽毛(Game)
/// 
/// 功能：点击球拍判断对错
///


using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays rounds of a counting game: each round draws a shuttle total, splits it into red, yellow
/// and blue targets shown as dash stacks, and each createBadmintion call drops one shuttle onto a
/// column; filling all three exactly grades the round by time and starts the next, while
/// overshooting any column stops play.
/// </summary>
public class BKDYMQMainController : MonoBehaviour
{
    /// <summary>
    /// Raised by ChangeGameState with true in the start state and false otherwise, so listeners can
    /// switch the input buttons on and off together.
    /// </summary>
    public delegate void ChangeButtonEnable(bool isEnable);
    public static event ChangeButtonEnable changeButtonEnable;

    private GameState gameState;

    /// <summary>
    /// Shuttles dropped on each column this round, reset by InitGame and compared with redNumber,
    /// yellowNumber and blueNumber after every drop.
    /// </summary>
    private int clickRedTime;
    private int clickYellowTime;
    private int clickBlueTime;

    private CaptionController captionController;
    public GameObject badmintionPrefab;
    public GameObject dashPrefab;

    private TimeController timeController;
    public tk2dSprite face1;
    public tk2dSprite face2;
    public tk2dSprite face3;
    public tk2dSprite dashReference01;
    public tk2dSprite dashReference02;
    public tk2dSprite dashReference03;
    public int redNumber;
    public int yellowNumber;
    public int blueNumber;
    /// <summary>
    /// willBeDeath is set at the first overshoot so no win check or second flash follows; death is
    /// set half a second later by showWrongIce and makes createBadmintion ignore further drops.
    /// </summary>
    private bool death;
    private bool willBeDeath;
    private float dashHeight;
    /// <summary>
    /// Shuttles dropped past a column's target; showWrongIce blinks them, and InitGame clears the
    /// list each round.
    /// </summary>
    private ArrayList overtop;

    /// <summary>
    /// Shuttle totals drawn without replacement, one per round; its eight entries match the eight
    /// rounds that totalTime allows.
    /// </summary>
    private ArrayList badmintonNumberArray;
    private int badmintonNumber;
    /// <summary>
    /// Rounds left: InitGame decrements it first, so values 7 down to 0 each play a round and -1
    /// goes to the score scene.
    /// </summary>
    private int totalTime;

    void Awake()
    {
        BackgroundMusicController.Instance.ChangePosition();
        totalTime = 8;
        badmintonNumberArray = new ArrayList();
        badmintonNumberArray.Add(8);
        badmintonNumberArray.Add(8);
        badmintonNumberArray.Add(8);
        badmintonNumberArray.Add(9);
        badmintonNumberArray.Add(9);
        badmintonNumberArray.Add(9);
        badmintonNumberArray.Add(10);
        badmintonNumberArray.Add(10);
        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();

        GameObject pauseResumePrefab = Resources.Load("PauseAndResume") as GameObject;
        Instantiate(pauseResumePrefab, pauseResumePrefab.transform.position, Quaternion.identity);
    }

    void Start()
    {
        // Stacked dashes and dropped shuttles step up by dashHeight - 10, so neighbours overlap by
        // 10 units.
        dashHeight = dashReference01.GetBounds().size.y;
        overtop = new ArrayList();
        ChangeGameState(GameState.stop);
        // A stored bestGrade of "n" shows the finger hint instead of the ready-go;
        // DestoryFingerHint starts the ready-go for that path.
        if (MainController.GetInstance().gamedata[MainController.GetInstance().currentGameLevel].bestGrade == "n")
        {
            GameObject fingerHintPrefab = Resources.Load("FingerHintPrefab") as GameObject;
            GameObject fingerHintObject = Instantiate(fingerHintPrefab, fingerHintPrefab.transform.position, Quaternion.identity) as GameObject;
            FingerHintController fingerHintController = fingerHintObject.GetComponent<FingerHintController>();
            fingerHintController.Play(3);
        }
        else
        {
            StartCoroutine(PlayReadyGoAnimation());
        }
    }
    public void DestoryFingerHint()
    {
        StartCoroutine(PlayReadyGoAnimation());
    }
    private IEnumerator PlayReadyGoAnimation()
    {
        captionController.startReadyGo();
        // The 1.5 s pause lets the ready-go caption play before the first round is set up.
        yield return new WaitForSeconds(1.5f);
        InitGame();
    }

    void InitGame()
    {
        totalTime--;
        if (totalTime < 0)
        {
            JumpToCalculateScoreScene();
            return;
        }
        // Each round starts with all three faces on face1 and with the previous round's dashes and
        // shuttles removed.
        face1.spriteId = face1.GetSpriteIdByName("face1");
        face2.spriteId = face2.GetSpriteIdByName("face1");
        face3.spriteId = face3.GetSpriteIdByName("face1");
        destoryObjects();
        overtop.Clear();
        this.death = false;
        this.willBeDeath = false;
        this.clickRedTime = 0;
        this.clickYellowTime = 0;
        this.clickBlueTime = 0;
        createDash();
        timeController.startTime();
        ChangeGameState(GameState.start);
    }
    void JumpToCalculateScoreScene()
    {
        MainController.GetInstance().currentGameLevel = 4;
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        Application.LoadLevel("CalculateScoreScene");
    }
    void createDash()
    {
        // Removing the drawn entry means a total appears only as often as it is listed: three 8s,
        // three 9s and two 10s.
        int index = Random.Range(0, badmintonNumberArray.Count);
        badmintonNumber = (int)(badmintonNumberArray[index]);
        badmintonNumberArray.RemoveAt(index);
        // Random.Range on ints excludes its upper bound, so red and yellow start at 1 to 5.
        redNumber = Random.Range(1, 6);
        yellowNumber = Random.Range(1, 6);
        // Only yellow is re-rolled, from 1 to badmintonNumber - redNumber - 1, until blue is 1 to
        // 5 and yellow at most 5; e.g. total 10, red 1, yellow 2 gives blue 7, so yellow is
        // redrawn until it is 4 or 5.
        while (badmintonNumber - redNumber - yellowNumber > 5 || redNumber + yellowNumber >= badmintonNumber || yellowNumber > 5)
        {
            yellowNumber = Random.Range(1, (badmintonNumber - redNumber));
        }
        blueNumber = badmintonNumber - redNumber - yellowNumber;
        Debug.Log(redNumber);
        Debug.Log(yellowNumber);
        Debug.Log(blueNumber);
        // Each column gets one dash per required shuttle, stacked upward from its reference
        // sprite.
        for (int index_1 = 0; index_1 < redNumber; index_1++)
        {
            Vector3 redDashPosition;
            redDashPosition = new Vector3(dashReference01.transform.position.x, dashReference01.transform.position.y + index_1 * (dashHeight - 10), dashReference01.transform.position.z);
            Instantiate(dashPrefab, redDashPosition, Quaternion.identity);
        }
        for (int index_1 = 0; index_1 < yellowNumber; index_1++)
        {
            Vector3 yellowDashPosition;
            yellowDashPosition = new Vector3(dashReference02.transform.position.x, dashReference02.transform.position.y + index_1 * (dashHeight - 10), dashReference02.transform.position.z);
            Instantiate(dashPrefab, yellowDashPosition, Quaternion.identity);
        }
        for (int index_1 = 0; index_1 < blueNumber; index_1++)
        {
            Vector3 blueDashPosition;
            blueDashPosition = new Vector3(dashReference03.transform.position.x, dashReference03.transform.position.y + index_1 * (dashHeight - 10), dashReference03.transform.position.z);
            Instantiate(dashPrefab, blueDashPosition, Quaternion.identity);
        }
    }
    /// <summary>
    /// Handles a tap on column 0 (red), 1 (yellow) or 2 (blue); another index drops nothing but
    /// still runs the end-of-round checks. Drops are ignored while stopped or after death.
    /// </summary>
    public void createBadmintion(int index)
    {
        if (gameState == GameState.stop)
        {
            return;
        }
        if (death)
        {
            Debug.Log("death");
            return;
        }
        switch (index)
        {
            case 0:
                // Depth starts at -7 for the first shuttle and rises by one per drop, so each new
                // shuttle gets a larger z, capped at 0 from the eighth drop on.
                int caculateZ = -7 + this.clickRedTime;
                if (caculateZ > 0)
                {
                    caculateZ = 0;
                }
                // The target sits on the dash slot for the current count, 10 units lower; e.g. the
                // third red drop (clickRedTime 2) lands at reference y + 2 * (dashHeight - 10) -
                // 10, z -5.
                Vector3 redPosition = new Vector3(dashReference01.transform.position.x - 2.5f, dashReference01.transform.position.y + this.clickRedTime * (dashHeight - 10) - 10, caculateZ);
                // The shuttle spawns far above the screen and moveAnimate slides it down to the
                // target.
                Vector3 redModelPosition = new Vector3(dashReference01.transform.position.x - 2.5f, Screen.height + 600, (-4 + this.clickRedTime));
                GameObject badmintionRed = Instantiate(badmintionPrefab, redModelPosition, Quaternion.identity) as GameObject;
                // The count is raised before changeFace so the face reflects this drop's new
                // total.
                this.clickRedTime++;
                moveAnimate(badmintionRed, redPosition);
                StartCoroutine(changeFace(index, this.clickRedTime));
                // Only drops beyond the target go into overtop, so only those blink on failure.
                if (clickRedTime > redNumber)
                {
                    this.overtop.Add(badmintionRed);
                }
                break;
            case 1:
                int caculateZ_2 = -7 + this.clickYellowTime;
                if (caculateZ_2 > 0)
                {
                    caculateZ_2 = 0;
                }
                Vector3 yellowPosition = new Vector3(dashReference02.transform.position.x - 2.5f, dashReference02.transform.position.y + this.clickYellowTime * (dashHeight - 10) - 10, caculateZ_2);
                Vector3 yellowModelPosition = new Vector3(dashReference02.transform.position.x - 2.5f, Screen.height + 600, (-4 + this.clickYellowTime));
                GameObject badmintionYellow = Instantiate(badmintionPrefab, yellowModelPosition, Quaternion.identity) as GameObject;
                this.clickYellowTime++;
                moveAnimate(badmintionYellow, yellowPosition);
                StartCoroutine(changeFace(index, this.clickYellowTime));
                if (clickYellowTime > yellowNumber)
                {
                    this.overtop.Add(badmintionYellow);
                }
                break;

            case 2:
                int caculateZ_3 = -7 + this.clickBlueTime;
                if (caculateZ_3 > 0)
                {
                    caculateZ_3 = 0;
                }
                Vector3 bluePosition = new Vector3(dashReference03.transform.position.x - 2.5f, dashReference03.transform.position.y + this.clickBlueTime * (dashHeight - 10) - 10, caculateZ_3);
                Vector3 blueModelPosition = new Vector3(dashReference03.transform.position.x - 2.5f, Screen.height + 600, (-4 + this.clickBlueTime));
                GameObject badmintionBlue = Instantiate(badmintionPrefab, blueModelPosition, Quaternion.identity) as GameObject;
                this.clickBlueTime++;
                moveAnimate(badmintionBlue, bluePosition);
                StartCoroutine(changeFace(index, this.clickBlueTime));
                if (clickBlueTime > blueNumber)
                {
                    this.overtop.Add(badmintionBlue);
                }
                break;
            default:
                break;
        }
        // The first overshoot on any column starts the failure sequence once; the exact-match
        // check below is then skipped.
        if (!willBeDeath)
        {
            if (clickRedTime > redNumber || clickYellowTime > yellowNumber || clickBlueTime > blueNumber)
            {
                willBeDeath = true;
                StartCoroutine(showWrongIce());
            }
        }
        // A win needs all three counts equal to their targets at once; nextLevel rechecks after
        // its delay.
        if (!willBeDeath && clickRedTime == redNumber && clickYellowTime == yellowNumber && clickBlueTime == blueNumber)
        {
            StartCoroutine(nextLevel());
        }
    }

    /// <summary>
    /// gameState gates createBadmintion, and the event mirrors it to the buttons.
    /// </summary>
    void ChangeGameState(GameState state)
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
    /// <summary>
    /// The timer stops at once, but the round only ends if the counts still match after 0.3 s; a
    /// drop in that window overshoots and the failure path takes over instead.
    /// </summary>
    IEnumerator nextLevel()
    {
        timeController.stopTime();
        yield return new WaitForSeconds(0.3f);
        if (clickRedTime == redNumber && clickYellowTime == yellowNumber && clickBlueTime == blueNumber)
        {
            ChangeGameState(GameState.stop);
            StartCoroutine(ShowCaptionLevel());

        }
    }
    /// <summary>
    /// After 0.5 s the timer and buttons stop and death blocks drops; each overtop shuttle then
    /// toggles visibility eight times at 0.1 s steps, ending in its starting state, before the
    /// warning caption.
    /// </summary>
    IEnumerator showWrongIce()
    {
        yield return new WaitForSeconds(0.5f);
        timeController.stopTime();
        ChangeGameState(GameState.stop);
        this.death = true;
        int showTime = 8;
        while (showTime > 0)
        {
            foreach (GameObject gameObjectTemp in overtop)
            {
                gameObjectTemp.renderer.enabled = !gameObjectTemp.renderer.enabled;
            }
            showTime--;
            yield return new WaitForSeconds(.1f);
        }
        captionController.startWarn();
    }
    /// <summary>
    /// Moves the shuttle to position over 0.5 s with no delay using iTween.
    /// </summary>
    public void moveAnimate(GameObject badmintonObject, Vector3 position)
    {
        Hashtable moveArgs = new Hashtable();
        moveArgs.Add("time", .5f);
        moveArgs.Add("NamedValueColor", "_SpecColor");
        moveArgs.Add("delay", 0f);
        moveArgs.Add("lookType", "none");
        moveArgs.Add("position", position);
        iTween.MoveTo(badmintonObject, moveArgs);
    }

    /// <summary>
    /// After 0.2 s the column's face shows face2 below target, face4 on target and face3 past it,
    /// judged from the count passed in.
    /// </summary>
    IEnumerator changeFace(int index, int clickTime)
    {
        yield return new WaitForSeconds(0.2f);
        switch (index)
        {
            case 0:
                if (clickTime == redNumber)
                {
                    face1.spriteId = face1.GetSpriteIdByName("face4");
                }
                else if (clickTime < redNumber)
                {
                    face1.spriteId = face1.GetSpriteIdByName("face2");
                }
                else
                {
                    face1.spriteId = face1.GetSpriteIdByName("face3");
                }
                break;
            case 1:
                if (clickTime == yellowNumber)
                {
                    face2.spriteId = face2.GetSpriteIdByName("face4");
                }
                else if (clickTime < yellowNumber)
                {
                    face2.spriteId = face2.GetSpriteIdByName("face2");
                }
                else
                {
                    face2.spriteId = face2.GetSpriteIdByName("face3");
                }
                break;
            case 2:
                if (clickTime == blueNumber)
                {
                    face3.spriteId = face3.GetSpriteIdByName("face4");
                }
                else if (clickTime < blueNumber)
                {
                    face3.spriteId = face3.GetSpriteIdByName("face2");
                }
                else
                {
                    face3.spriteId = face3.GetSpriteIdByName("face3");
                }
                break;
        }
    }
    /// <summary>
    /// Removes every object tagged dash or badminton so InitGame can lay out a fresh round.
    /// </summary>
    void destoryObjects()
    {
        GameObject[] dashArray = GameObject.FindGameObjectsWithTag("dash");
        GameObject[] badmintonArray = GameObject.FindGameObjectsWithTag("badminton");
        foreach (GameObject gameobject_temp in dashArray)
        {
            Destroy(gameobject_temp);
        }
        foreach (GameObject gameobject_temp in badmintonArray)
        {
            Destroy(gameobject_temp);
        }
    }
    IEnumerator ShowCaptionLevel()
    {
        // Later rounds, once totalTime is below 5, wait 0.3 s instead of 1 s before the next round
        // and pass isFast to the caption.
        bool isFast = false;
        float waitTime = 1.0f;
        if (totalTime < 5)
        {
            isFast = true;
            waitTime = 0.3f;
        }
        MainController mainController = MainController.GetInstance();
        // Level index 4 is set before reading gamedata, so the goals come from that entry.
        mainController.currentGameLevel = 4;
        GameData gameData = mainController.gamedata[mainController.currentGameLevel];        

        // Each goal divided by 71 and multiplied by the shuttle total gives a time limit; e.g.
        // sGoal 142 with 9 shuttles allows 18 for perfect. The good band ends strictly below the
        // eGoal limit, so a time equal to it grades okay.
        if (timeController.durationTime <= (gameData.goal.sGoal / 71f) * (badmintonNumber))
        {
            captionController.startLevel(GameLevel.perfect, isFast);
        }
        else if (timeController.durationTime > (gameData.goal.sGoal / 71f) * (badmintonNumber) && timeController.durationTime <= (gameData.goal.bGoal / 71f) * (badmintonNumber))
        {
            captionController.startLevel(GameLevel.great, isFast);
        }
        else if (timeController.durationTime > (gameData.goal.bGoal / 71f) * (badmintonNumber) && timeController.durationTime < (gameData.goal.eGoal / 71f) * (badmintonNumber))
        {
            captionController.startLevel(GameLevel.good, isFast);
        }
        else
        {
            captionController.startLevel(GameLevel.okay, isFast);
        }
        yield return new WaitForSeconds(waitTime);
        // Sets up the next round, or ends the game once totalTime runs out.
        InitGame();
    }
}
