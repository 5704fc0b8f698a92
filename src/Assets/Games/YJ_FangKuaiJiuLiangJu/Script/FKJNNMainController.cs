/*
 * Runs a seven-second tapping game: each accepted press adds a point, swaps the two milking
 * sprites and briefly shows a milk stream on the pressed side. The countdown starts at the first
 * press rather than after the ready-go, and Update decrements it and shows it with one decimal.
 * When it reaches zero, input is switched off through the static changeButtonEnable event and the
 * score scene loads with the point count.
 */
using UnityEngine;
using System.Collections;

public class FKJNNMainController : MonoBehaviour
{
    private GameState gameState;
    private CaptionController captionController;
    private PtsController ptsController;

    private tk2dSprite leftMilkingSprite;
    private tk2dSprite rightMilkingSprite;
    private GameObject leftMilkObject;
    private GameObject rightMilkObject;

    /// <summary>
    /// Set by the first press; it gates the countdown in Update.
    /// </summary>
    private bool isStartMilking;


    //计时
    private float totalTime;
    private tk2dTextMesh timeText;



    //响应次数
    private int clickTime;

    public delegate void ChangeButtonEnable(bool isEnable);

    /// <summary>
    /// Raised without a null check, so the button controller must be subscribed before Start first
    /// changes the state.
    /// </summary>
    public static event ChangeButtonEnable changeButtonEnable;

    void Awake()
    {
        // Remaining seconds, set here so the text already shows 7.0 during the countdown caption.
        totalTime = 7.0f;
        clickTime = 0;

        BackgroundMusicController.Instance.ChangePosition();
        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        ptsController = GameObject.Find("PtsSprite").GetComponent<PtsController>();
        GameObject pauseAndResumeObject = (GameObject)Resources.Load("PauseAndResume");
        Instantiate(pauseAndResumeObject, pauseAndResumeObject.transform.position, Quaternion.identity);

        leftMilkingSprite = GameObject.Find("LeftMilkingSprite").GetComponent<tk2dSprite>();
        rightMilkingSprite = GameObject.Find("RightMilkingSprite").GetComponent<tk2dSprite>();
        leftMilkObject = GameObject.Find("LeftMilkSprite");
        rightMilkObject = GameObject.Find("RightMilkSprite");
        leftMilkObject.renderer.enabled = false;
        rightMilkObject.renderer.enabled = false;

        timeText = GameObject.Find("TimeText").GetComponent<tk2dTextMesh>();
        timeText.text = totalTime.ToString("f1");
        timeText.Commit();
    }

    void Start()
    {
        ChangeGameState(GameState.stop);

        StartCoroutine(PlayReadyGoAnimation());
    }

    //开始动画
    IEnumerator PlayReadyGoAnimation()
    {
        captionController.startReadyGo();

        yield return new WaitForSeconds(1.5f);

        StartGame();
    }

    //开始游戏
    void StartGame()
    {
        clickTime = 0;
        ChangeGameState(GameState.start);
    }

    public void ClickButton(int index)
    {
        if(gameState == GameState.stop)
        {
            return;
        }

        clickTime++;
        ptsController.AddNumber();

        // clickTime resets only in StartGame, so the countdown is started once per game.
        if (clickTime == 1)
        {
            isStartMilking = true;
        }

        // Index 0 shows the left side milking and the right idle; any other index shows the
        // reverse.
        if (index == 0)
        {
            leftMilkingSprite.spriteId = leftMilkingSprite.GetSpriteIdByName("16_leftMilking1");
            rightMilkingSprite.spriteId = rightMilkingSprite.GetSpriteIdByName("16_rightMilking0");
        }
        else
        {
            leftMilkingSprite.spriteId = leftMilkingSprite.GetSpriteIdByName("16_leftMilking0");
            rightMilkingSprite.spriteId = rightMilkingSprite.GetSpriteIdByName("16_rightMilking1");
        }

        StartCoroutine(ShowMilk(index));
    }

    /// <summary>
    /// Shows the stream for 0.1 s; rapid presses start overlapping coroutines, and whichever
    /// finishes first hides the stream.
    /// </summary>
    IEnumerator ShowMilk(int index)
    {
        if(index == 0)
        {
            leftMilkObject.renderer.enabled = true;
            leftMilkObject.transform.localScale = new Vector3(1.5f, 1.0f, 1.0f);
            yield return new WaitForSeconds(0.1f);
            leftMilkObject.renderer.enabled = false;
        }
        else
        {
            rightMilkObject.renderer.enabled = true;
            rightMilkObject.transform.localScale = new Vector3(1.5f, 1.0f, 1.0f);
            yield return new WaitForSeconds(0.1f);
            rightMilkObject.renderer.enabled = false;
        }
    }

    void ChangeGameState(GameState state)
    {
        gameState = state;
        if (state == GameState.stop)
        {
            changeButtonEnable(false);
        }
        else
        {
            changeButtonEnable(true);
        }
    }

    void Update()
    {
        if (isStartMilking)
        {
            totalTime = totalTime - Time.deltaTime;
            timeText.text = totalTime.ToString("f1");
            timeText.Commit();

            // Clearing isStartMilking first makes this branch run only once.
            if (totalTime <= 0)
            {
                isStartMilking = false;
                ChangeGameState(GameState.stop);
                JumpToCalculateScoreScene();
            }
        }
    }

    //跳转到计算分数的场景
    void JumpToCalculateScoreScene()
    {
        // Level 15 and the point count are handed to MainController, and the scene loads at once
        // with no delay.
        MainController.GetInstance().currentGameLevel = 15;
        MainController.GetInstance().SetCurrentScore(ptsController.GetNumber());
        Application.LoadLevel("CalculateScoreScene");
    }
}
