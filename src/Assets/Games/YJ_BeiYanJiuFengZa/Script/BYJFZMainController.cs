/*
 * Runs a balancing mini-game in which a soap object swings around a pivot, is pushed further from
 * upright by a growing random speed, and is pulled back by the device's sideways tilt. Awake
 * caches scene objects, Start freezes play and shows the ready-go caption, and after 1.5 seconds
 * StartGame starts the timer and gives the soap a random one-degree nudge. Each frame while the
 * state is start, Update applies the computed speed and the tilt, then CheckLose tests whether the
 * soap has swung into a losing band on either side. Losing stops the timer, flings the soap with a
 * rigidbody and loads the score scene with the elapsed time as the score.
 */
using UnityEngine;
using System.Collections;

public class BYJFZMainController : MonoBehaviour
{
    /// <summary>
    /// Only start lets Update move the soap; stop freezes it during the countdown and after a loss.
    /// </summary>
    private GameState gameState;
    private CaptionController captionController;
    private TimeController timeController;

    //游戏对象
    private GameObject boyObject;
    /// <summary>
    /// The object that swings around rotatePosition; its eulerAngles.z drives both the speed bands
    /// in GetRandomPower and the lose check.
    /// </summary>
    private GameObject soapObject;
    //旋转中心
    private Vector3 rotatePosition;

    //旋转角度
    public float rotateSpeed;

    //随机角度
    private int randomRotateAngle;

    //继续灰常长
    private float dutationTime;

    //当前时间
    private float currentTime;

    //当前方向
    private bool isNegative;

    //换向
    private bool changeDir;

    //换向时间
    private float changeDirTime;

    //大声哭
    public AudioClip loudClip;

    void Awake()
    {
        BackgroundMusicController.Instance.ChangePosition();
        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
        GameObject pauseAndResumeObject = (GameObject)Resources.Load("PauseAndResume");
        Instantiate(pauseAndResumeObject, pauseAndResumeObject.transform.position, Quaternion.identity);

        boyObject = GameObject.Find("BoySprite");
        soapObject = GameObject.Find("SoapSprite");
        rotatePosition = GameObject.Find("RotateObject").transform.position;
        // Base speed in degrees per second that GetRandomPower adds to every band; it starts at 30
        // and grows every five seconds of play.
        randomRotateAngle = 30;
    }

    void Start()
    {
        // Stopped until the ready-go caption finishes, so Update leaves the soap alone during the
        // countdown.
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
        // Marks the start of the first five-second window after which GetRandomPower raises the
        // base speed.
        currentTime = Time.time;
        ChangeGameState(GameState.start);
        timeController.startTime();
        RandomDirection();
    }

    //首先随机方向
    void RandomDirection()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks 0 or 1 with
        // equal odds. If the soap starts at z = 0, the nudge leaves it at 1 or 359, which selects
        // the first or second band in GetRandomPower and sends the soap off towards that side.
        int randomIndex = Random.Range(0, 2);

        if (randomIndex == 0)	//顺时针转
        {
            soapObject.transform.RotateAround(rotatePosition, Vector3.forward, 1);
        }
        else
        {
            soapObject.transform.RotateAround(rotatePosition, Vector3.forward, -1);
        }
    }

    /// <summary>
    /// Sets rotateSpeed, in degrees per second, from how far the soap leans, and may randomly
    /// reverse it while the player keeps tilting one way. Bands farther from upright use larger
    /// speeds with the same sign as the lean, so the soap speeds away from vertical: with the base
    /// at 30, z = 25 gives 30 plus 30..39, so 60 to 69. Angles on a band edge such as exactly 10,
    /// or between 50 and 310, match no band and keep the previous speed.
    /// </summary>
    void GetRandomPower()
    {
        // While a reversal is active the flipped speed is held until Update counts changeDirTime
        // down to zero.
        if (changeDir)
        {
            return;
        }

        //五秒换一次加速度
        if (Time.time - currentTime > 5)
        {
            // Random.Range(5, 10) adds 5 to 9, so after two increases the base is between 40 and
            // 48.
            currentTime = Time.time;
            randomRotateAngle = randomRotateAngle + Random.Range(5, 10);
        }

        float currentRotateZ = soapObject.transform.eulerAngles.z;

        if (currentRotateZ < 10)
        {
            rotateSpeed = randomRotateAngle + Random.Range(15, 20);
        }
        else if (currentRotateZ > 350)
        {
            rotateSpeed = -(randomRotateAngle + Random.Range(15, 20));
        }
        else if (currentRotateZ > 10 && currentRotateZ < 20)
        {
            rotateSpeed = randomRotateAngle + Random.Range(20, 30);
        }
        else if (currentRotateZ < 350 && currentRotateZ > 340)
        {
            rotateSpeed = -(randomRotateAngle + Random.Range(20, 30));
        }
        else if (currentRotateZ > 20 && currentRotateZ < 30)
        {
            rotateSpeed = randomRotateAngle + Random.Range(30, 40);
        }
        else if (currentRotateZ < 340 && currentRotateZ > 330)
        {
            rotateSpeed = -(randomRotateAngle + Random.Range(30, 40));
        }
        else if (currentRotateZ > 30 && currentRotateZ < 40)
        {
            rotateSpeed = randomRotateAngle + Random.Range(40, 50);
        }
        else if (currentRotateZ < 330 && currentRotateZ > 320)
        {
            rotateSpeed = -(randomRotateAngle + Random.Range(40, 50));
        }
        else if (currentRotateZ > 40 && currentRotateZ < 50)
        {
            rotateSpeed = randomRotateAngle + Random.Range(50, 60);
        }
        else if (currentRotateZ < 320 && currentRotateZ > 310)
        {
            rotateSpeed = -(randomRotateAngle + Random.Range(50, 60));
        }

        // Tilting left past -0.2 adds frame time to dutationTime only if the previous tilted frame
        // was also left; switching side resets it. Once held for over a second there is a
        // one-in-two chance to reverse rotateSpeed and hold it for 0.5 seconds. Tilt between -0.2
        // and 0.2 leaves dutationTime and isNegative unchanged.
        if (Input.acceleration.x < -0.2f)
        {
            if (isNegative)
            {
                dutationTime = dutationTime + Time.deltaTime;
            }
            else
            {
                dutationTime = 0;
            }

            if (dutationTime > 1)
            {
                dutationTime = 0;

                int randomIndex = Random.Range(0, 2);
                if (randomIndex == 0)
                {
                    rotateSpeed = -rotateSpeed;
                    changeDirTime = 0.5f;
                    changeDir = true;
                }
            }

            // Records the side for the next frame's comparison.
            isNegative = true;
        }
        else if (Input.acceleration.x > 0.2f)
        {
            // Same rule for a right tilt, with isNegative false meaning the last tilted frame was
            // to the right.
            if (!isNegative)
            {
                dutationTime = dutationTime + Time.deltaTime;
            }
            else
            {
                dutationTime = 0;
            }

            if (dutationTime > 1)
            {
                dutationTime = 0;

                int randomIndex = Random.Range(0, 2);
                if (randomIndex == 0)
                {
                    rotateSpeed = -rotateSpeed;
                    changeDirTime = 0.5f;
                    changeDir = true;
                }
            }

            isNegative = false;
        }
    }

    //检查失败条件
    void CheckLose()
    {
        // eulerAngles.z is read in 0 to 360, so 60 to 70 is a lean one way and 290 to 300 the same
        // lean the other way; the exact edges 60, 70, 290 and 300 don't count as a loss.
        if (soapObject.transform.eulerAngles.z > 60 && soapObject.transform.eulerAngles.z < 70)				//向左飞
        {
            AudioController.Instance.Play(loudClip);
            ChangeBoyAngle();

            timeController.stopTime();
            Debug.Log("lose");
            //游戏失败
            ChangeGameState(GameState.stop);

            // Adding a rigidbody hands the soap to physics; the state is already stop, so Update
            // no longer rotates it and CheckLose doesn't run again.
            soapObject.AddComponent<Rigidbody>();

            // The force points 200 units left of the soap on x and towards y = 0 and z = 0, scaled
            // by 30; freezing y afterwards keeps the flight horizontal.
            Vector3 temp_position = new Vector3(soapObject.transform.position.x - 200, 0, 0);
            Vector3 direction = temp_position - soapObject.transform.position;

            soapObject.rigidbody.AddForce(direction * 30, ForceMode.Force);
            soapObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionY;		//y轴锁定

            StartCoroutine(JumpToCalculateScoreScene());
        }
        else if (soapObject.transform.eulerAngles.z < 300 && soapObject.transform.eulerAngles.z > 290)			//向右飞
        {
            AudioController.Instance.Play(loudClip);
            ChangeBoyAngle();

            timeController.stopTime();

            //游戏失败
            ChangeGameState(GameState.stop);
            soapObject.AddComponent<Rigidbody>();

            // Mirror of the left case, aiming 200 units to the right.
            Vector3 temp_position = new Vector3(soapObject.transform.position.x + 200, 0, 0);
            Vector3 direction = temp_position - soapObject.transform.position;

            soapObject.rigidbody.AddForce(direction * 30, ForceMode.Force);
            soapObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionY;		//y轴锁定

            StartCoroutine(JumpToCalculateScoreScene());
        }
    }

    //跳转到计算分数场景
    IEnumerator JumpToCalculateScoreScene()
    {
        // Waits half a second so the fling is visible, records this game as level 13 with the
        // elapsed time as score, then waits another second before loading the score scene.
        yield return new WaitForSeconds(0.5f);
        MainController.GetInstance().currentGameLevel = 13;
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        yield return new WaitForSeconds(1);
        Application.LoadLevel("CalculateScoreScene");
    }

    //更改游戏状态
    void ChangeGameState(GameState state)
    {
        gameState = state;
    }

    void Update()
    {
        if (gameState == GameState.start)
        {
            // The reversal countdown runs before GetRandomPower so the frame on which it expires
            // already recomputes the speed.
            if (changeDir)
            {
                changeDirTime = changeDirTime - Time.deltaTime;

                if (changeDirTime <= 0)
                {
                    changeDir = false;
                }
            }

            GetRandomPower();
            soapObject.transform.RotateAround(rotatePosition, Vector3.forward, rotateSpeed * Time.deltaTime);

            // The soap turns twice per frame: first by the computed speed, then by the tilt at 300
            // degrees per second per unit of acceleration.x with the opposite sign, so x = 0.5
            // turns it back by 150 degrees per second.
            soapObject.transform.RotateAround(rotatePosition, Vector3.forward, -(Input.acceleration.x * 10 * 30) * Time.deltaTime);

            CheckLose();
        }
    }

    //更改男孩的角度
    void ChangeBoyAngle()
    {
        // Leans the boy by half the soap's lean: z = 64 gives 32, and z = 296 gives -(360 - 296) /
        // 2 = -32, a mirrored angle for right-side losses.
        if (soapObject.transform.eulerAngles.z < 70)
        {
            boyObject.transform.eulerAngles = new Vector3(boyObject.transform.eulerAngles.x, boyObject.transform.eulerAngles.y, soapObject.transform.eulerAngles.z / 2);
        }
        else
            if (soapObject.transform.eulerAngles.z > 290)
            {
                boyObject.transform.eulerAngles = new Vector3(boyObject.transform.eulerAngles.x, boyObject.transform.eulerAngles.y, -(360 - soapObject.transform.eulerAngles.z) / 2);
            }
    }
}
