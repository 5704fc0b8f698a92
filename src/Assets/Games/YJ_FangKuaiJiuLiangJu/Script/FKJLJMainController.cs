/*
 * Runs a plank-hopping game: Awake lays out 30 planks in random lanes down a background, and the
 * player must press the button whose lane matches the next plank. Presses arrive through
 * ClickButton; a match makes the boy jump and scrolls the background, a miss plays a short fall
 * into the water that blocks input and then puts him back. Every state change switches input on or
 * off through the static changeButtonEnable event. After the 30th correct press the timer stops
 * and the score scene loads with the elapsed time as score.
 */
using UnityEngine;
using System.Collections;

public class FKJLJMainController : MonoBehaviour
{
    private GameState gameState;
    private CaptionController captionController;
    private TimeController timeController;


    private tk2dSpriteAnimator boySprite;
    private tk2dSpriteAnimator waveSprite;
    private GameObject plankObject;
    private GameObject trashSprite;
    private GameObject backgroundObject;

    /// <summary>
    /// Indexed by plank order: plankSpriteArray[i] and plankPositionArray[i] (its lane 0, 1 or 2)
    /// describe the same plank, and clickTime is the index of the next plank to hit.
    /// </summary>
    private tk2dSpriteAnimator[] plankSpriteArray = new tk2dSpriteAnimator[30];

    /// <summary>
    /// Indexed by lane, so every plank in one lane shows the same rubbish icon.
    /// </summary>
    private string[] rubbishNameArray = new string[] { "15_bottle", "15_fish", "15_banana" };

    //响应次数
    private int clickTime;

    private int[] plankPositionArray = new int[30];

    /// <summary>
    /// Must match the array lengths; reaching it ends the game.
    /// </summary>
    private int totalPlankNumber = 30;

    public delegate void ChangeButtonEnable(bool isEnable);

    /// <summary>
    /// Raised without a null check, so a button controller must be subscribed before Start first
    /// changes the state.
    /// </summary>
    public static event ChangeButtonEnable changeButtonEnable;

    public AudioClip jumpClip;
    public AudioClip waterClip;
    public AudioClip overClip;



    void Awake()
    {
        BackgroundMusicController.Instance.ChangePosition();
        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
        GameObject pauseAndResumeObject = (GameObject)Resources.Load("PauseAndResume");
        Instantiate(pauseAndResumeObject, pauseAndResumeObject.transform.position, Quaternion.identity);

        plankObject = GameObject.Find("PlankSprite");
        waveSprite = GameObject.Find("WaveSprite").GetComponent<tk2dSpriteAnimator>();
        boySprite = GameObject.Find("BoySprite").GetComponent<tk2dSpriteAnimator>();
        trashSprite = GameObject.Find("TrashSprite");
        backgroundObject = GameObject.Find("Background");

        GameObject plank = (GameObject)Resources.Load("PlankPrefab");

        // Each plank sits 150 units lower than the one before and 200 units left of, at, or right
        // of the prefab's x by lane; for example plank 2 in lane 0 lands at (x - 200, y - 300).
        for (int i = 0; i < plankSpriteArray.Length; i++)
        {
            int randomIndex = Random.Range(0, 3);
            plankPositionArray[i] = randomIndex;

            Vector3 temp_position;

            if (randomIndex == 0)
            {
                temp_position = new Vector3(plank.transform.position.x - 200f, plank.transform.position.y - i * 150, plank.transform.position.z);
            }
            else if (randomIndex == 1)
            {
                temp_position = new Vector3(plank.transform.position.x, plank.transform.position.y - i * 150, plank.transform.position.z);
            }
            else
            {
                temp_position = new Vector3(plank.transform.position.x + 200f, plank.transform.position.y - i * 150, plank.transform.position.z);
            }

            GameObject temp_plank = Instantiate(plank, temp_position, Quaternion.identity) as GameObject;
            // Parenting to the background lets boyJumpAniamtion scroll every plank at once by
            // moving the background.
            temp_plank.transform.parent = backgroundObject.transform;

            plankSpriteArray[i] = temp_plank.GetComponent<tk2dSpriteAnimator>();

            //更换图标
            tk2dSprite tempSprite = temp_plank.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>();
            tempSprite.spriteId = tempSprite.GetSpriteIdByName(rubbishNameArray[randomIndex]);

            // The trash sprite is placed next to the last plank, 70 units right and 20 up.
            if (i == plankSpriteArray.Length - 1)
            {
                trashSprite.transform.position = new Vector3(temp_plank.transform.position.x + 70, temp_plank.transform.position.y + 20, trashSprite.transform.position.z);
            }
        }
    }

    void Start()
    {
        ChangeGameState(GameState.stop);

        StartCoroutine(PlayReayGoAnimation());
    }

    //开始出现动画
    IEnumerator PlayReayGoAnimation()
    {
        captionController.startReadyGo();
        yield return new WaitForSeconds(1.5f);
        StartGame();
    }

    //开始游戏
    void StartGame()
    {
        clickTime = 0;
        timeController.startTime();
        ChangeGameState(GameState.start);
    }

    //某一个按钮被点击
    public void ClickButton(int index)
    {
        // This also rejects presses during a fall and after the finish, which keeps clickTime from
        // indexing past the last plank.
        if(gameState == GameState.stop)
        {
            return;
        }

        if(index == plankPositionArray[clickTime])
        {
            AudioController.Instance.Play(jumpClip);
            //小男孩做跳跃动画
            boyJumpAniamtion(clickTime);
            // Advanced after the animation call so boyJumpAniamtion still receives the index of
            // the plank just hit.
            clickTime++;
        }
        else
        {
            // A miss leaves clickTime unchanged, so the same plank must be hit after the fall, and
            // the timer keeps running through it.
            AudioController.Instance.Play(waterClip);
            //落水
            StartCoroutine(boyDownWater(index));
        }

        // Only a correct press raises clickTime, so this fires on the press that hits the last
        // plank.
        if (clickTime == totalPlankNumber)
        {
            AudioController.Instance.Play(overClip);
            //完成，进入计算分数场景
            timeController.stopTime();
            ChangeGameState(GameState.stop);
            StartCoroutine(JumpToCalculateScoreScene());
        }
    }

    //男孩跳跃
    void boyJumpAniamtion(int temp_clickTime)
    {
        // Moves the boy to the hit plank's x, then raises the background by the 150-unit plank
        // spacing, so after hitting plank i the plank i + 1 stands where plank 0 started.
        int temp_plankPosition = plankPositionArray[temp_clickTime];
        tk2dSpriteAnimator tempPlank = plankSpriteArray[temp_clickTime];

        boySprite.transform.position = new Vector3(tempPlank.transform.position.x, boySprite.transform.position.y, boySprite.transform.position.z);

        backgroundObject.transform.position = new Vector3(backgroundObject.transform.position.x, backgroundObject.transform.position.y + 150, backgroundObject.transform.position.z);

        tempPlank.Play("down");

        if(temp_plankPosition == 0)
        {
            boySprite.Play("left");
        }
        else if(temp_plankPosition == 1)
        {
            boySprite.Play("up");
        }
        else
        {
            boySprite.Play("right");
        }
    }

    //落水动画
    IEnumerator boyDownWater(int clickIndex)
    {
        // Stopping the state disables the buttons through the event for the whole fall.
        ChangeGameState(GameState.stop);

        // Saved so the boy can be put back where he stood before falling.
        Vector3 temp_boyPosition = boySprite.transform.position;

        // The boy drops 200 units below his height in the column of the pressed button, measured
        // from plankObject's x.
        if (clickIndex == 0)
        {
            boySprite.transform.position = new Vector3(plankObject.transform.position.x - 200, boySprite.transform.position.y - 200, boySprite.transform.position.z);
        }
        else if (clickIndex == 2)
        {
            boySprite.transform.position = new Vector3(plankObject.transform.position.x + 200, boySprite.transform.position.y - 200, boySprite.transform.position.z);
        }
        else
        {
            boySprite.transform.position = new Vector3(plankObject.transform.position.x, boySprite.transform.position.y - 200, boySprite.transform.position.z);
        }

        // After 0.05 s the boy is hidden and the wave plays at his spot; after 0.4 s more he
        // reappears where he stood and input returns.
        yield return new WaitForSeconds(0.05f);
        boySprite.renderer.enabled = false;

        waveSprite.transform.position = boySprite.transform.position;

        waveSprite.Play("move");

        yield return new WaitForSeconds(0.4f);
        boySprite.renderer.enabled = true;
        boySprite.transform.position = temp_boyPosition;

        ChangeGameState(GameState.start);
    }

    //进入计算分数场景
    IEnumerator JumpToCalculateScoreScene()
    {
        yield return new WaitForSeconds(0.5f);
        // Level 14 and the total time are handed to the shared MainController before the score
        // scene loads.
        MainController.GetInstance().currentGameLevel = 14;
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        Application.LoadLevel("CalculateScoreScene");
    }

    void ChangeGameState(GameState state)
    {
        gameState = state;
        // Every state change also raises changeButtonEnable, so the buttons follow the state.
        if (state == GameState.stop)
        {
            changeButtonEnable(false);
        }
        else
        {
            changeButtonEnable(true);
        }
    }
}
