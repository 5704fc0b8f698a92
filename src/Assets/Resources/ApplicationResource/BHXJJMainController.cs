/*
 * Runs one balancing round in which the chick sprite turns around a pivot at the bottom of its
 * bounds, a per-frame push keeps tipping it the way it already leans, and LeftMove/rightMove tilt
 * it back. Awake caches scene objects and the pivot. Start shows a finger hint when bestGrade is
 * "n", and otherwise goes straight to the ready-go caption; StartGame then starts the timer and
 * the per-frame motion in Update. ChangeGameState broadcasts through the static changeButtonEnable
 * event, so listeners enable buttons only while playing. When the tilt reaches a losing band,
 * checkLose drops the chick with a Rigidbody, saves the elapsed time as the score and loads the
 * score scene.
 */
using UnityEngine;
using System.Collections;

public class BHXJJMainController : MonoBehaviour
{
    public GameObject chickObject;

    /// <summary>
    /// Static, so subscribers are shared across all instances, and ChangeGameState raises it on
    /// every state change.
    /// </summary>
    public static event ChangeButtonEnable changeButtonEnable;
    public delegate void ChangeButtonEnable(bool isEnable);

    public tk2dSpriteAnimator rightWing;
    public tk2dSpriteAnimator leftWing;

    private CaptionController captionController;
    private TimeController timeController;
    private tk2dSprite chickSprite;
    /// <summary>
    /// Pivot for every rotation: the chick's starting center moved down by half the sprite height,
    /// which is its bottom edge.
    /// </summary>
    private Vector3 rotatePostion;
    private int rotateSpeed ;
    private int moveSpeed;
    /// <summary>
    /// Extra degrees per second added to each push; it grows by 5–9 every 5 seconds, so the round
    /// gets harder the longer it lasts.
    /// </summary>
    private int randomRotateAngle;
    /// <summary>
    /// Set by a wing press and cleared at the end of Update, so a press skips the automatic push
    /// for that one frame.
    /// </summary>
    private bool stopRotate;
    /// <summary>
    /// Ceiling for the chick's y, so rotation plus drift never lifts it above where it started.
    /// </summary>
    private float originalPostionY;
    /// <summary>
    /// Consecutive presses on one side; a move on either side resets the other side's count.
    /// </summary>
    private int totalLeftClick;
    private int totalRightClick;
    private GameState gameState;
    /// <summary>
    /// Time of the last difficulty step, which GetRandomPower compares against.
    /// </summary>
    private float currentTime;

    void Awake() {
        BackgroundMusicController.Instance.ChangePosition();
        stopRotate = false;
        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
        chickSprite = chickObject.GetComponent<tk2dSprite>();
        rotatePostion = new Vector3(
            chickObject.transform.position.x,
            chickObject.transform.position.y-(chickSprite.GetBounds().size.y/2),
            chickObject.transform.position.z);
        originalPostionY = chickObject.transform.position.y;
        randomRotateAngle = 0;
        totalLeftClick = 0;
        totalRightClick = 0;

        GameObject obj = Resources.Load("PauseAndResume") as GameObject;
        Instantiate(obj, obj.transform.position, Quaternion.identity);
    }

	void Start ()
    {
        // Begins stopped so the buttons stay disabled during the hint or the ready-go caption.
        ChangeGameState(GameState.stop);
        if (MainController.GetInstance().gamedata[MainController.GetInstance().currentGameLevel].bestGrade == "n") {
            GameObject hint = Resources.Load("FingerHintPrefab") as GameObject; 
            GameObject instance = (GameObject)Instantiate(hint, hint.transform.position, Quaternion.identity); 
            instance.GetComponent<FingerHintController>().Play(1); 
        } else {
            StartCoroutine(PlayReadyGoAnimation());
        }
	}

    /// <summary>
    /// Called when the finger hint is dismissed, which starts the round that Start skipped on first
    /// play.
    /// </summary>
    public void DestoryFingerHint() {
        StartCoroutine(PlayReadyGoAnimation());
    }

    IEnumerator PlayReadyGoAnimation() {
        captionController.startReadyGo();
        // Gives the ready-go caption 1.5 seconds before play begins.
        yield return new WaitForSeconds(1.5f);
        StartGame();
    }

    void StartGame() {
        currentTime = Time.time;
        ChangeGameState(GameState.start);
        // Starts with a 1 degree lean, left or right at even odds, so rounds don't always tip the
        // same way.
        RandomDirection();
        timeController.startTime();
    }

    void RandomDirection() {
        int direction = Random.Range(0, 2);
        if (direction == 0) {
            chickObject.transform.RotateAround(rotatePostion, Vector3.forward, 1);
        } else {
            chickObject.transform.RotateAround(rotatePostion, Vector3.forward, -1);
        }
    }

    /// <summary>
    /// Picks this frame's rotateSpeed from the lean: small z leans get positive speeds, z near 360
    /// gets negative ones, and bigger leans draw from higher ranges. For example, z = 12 with
    /// randomRotateAngle 5 gives 35–39 deg/s, and z = 348 gives −35 to −39. Angles exactly on a
    /// band edge (5, 10, 15, 355 and so on) or beyond 20 degrees either way match no branch, so the
    /// previous rotateSpeed carries over.
    /// </summary>
    void GetRandomPower() {
        //每5秒让往使劲转的角度更大
        if (Time.time - currentTime > 5) {
            currentTime = Time.time;
            randomRotateAngle += Random.Range(5, 10);
        }

        float angle = chickObject.transform.eulerAngles.z;

        if (angle < 5) {
            rotateSpeed = randomRotateAngle + Random.Range(15, 20);
        } else if (angle > 355) {
            rotateSpeed = -(randomRotateAngle + Random.Range(15, 20));
        } else if (angle > 5 && angle < 10) {
            rotateSpeed = randomRotateAngle + Random.Range(25, 30);
        } else if (angle < 355 && angle > 350) {
            rotateSpeed = -(randomRotateAngle + Random.Range(25, 30));
        } else if (angle > 10 && angle < 15) {
            rotateSpeed = randomRotateAngle + Random.Range(30, 35);
        } else if (angle < 350 && angle > 345) {
            rotateSpeed = -(randomRotateAngle + Random.Range(30, 35));
        } else if (angle > 15 && angle < 20) {
            rotateSpeed = randomRotateAngle + Random.Range(40, 45);
        } else if (angle < 345 && angle > 340) {
            rotateSpeed = -(randomRotateAngle + Random.Range(40, 45));
        } 
        // Horizontal drift is twice the rotation rate, and Update subtracts it from x, so a
        // positive push slides the chick left.
        moveSpeed = rotateSpeed*2; 
    }

    void ChangeGameState(GameState state) {
        gameState = state;
        if (state == GameState.start) {
            changeButtonEnable(true);
        } else {
            changeButtonEnable(false);
        }
    }

	void Update () {
        if (gameState == GameState.stop) {
            return;
        }

        // Chooses the sprite by lean: within 10 degrees of upright uses chick2, and 10–40 degrees
        // either side uses chick3; checkLose sets the loss sprite.
        if ((chickObject.transform.eulerAngles.z > 0 && chickObject.transform.eulerAngles.z < 10) ||
            (chickObject.transform.eulerAngles.z < 360 && chickObject.transform.eulerAngles.z > 350)) {
            chickSprite.spriteId = chickSprite.GetSpriteIdByName("03_chick2");
        }
        if ((chickObject.transform.eulerAngles.z > 10 && chickObject.transform.eulerAngles.z < 40) ||
            (chickObject.transform.eulerAngles.z < 350 && chickObject.transform.eulerAngles.z > 320)) {
            chickSprite.spriteId = chickSprite.GetSpriteIdByName("03_chick3");
        }

        if (!stopRotate) {
            GetRandomPower();
            // Rotation and drift are scaled by Time.deltaTime, so both speeds are per second.
            chickObject.transform.RotateAround(rotatePostion, Vector3.forward, rotateSpeed*Time.deltaTime);
            chickObject.transform.position = new Vector3(chickObject.transform.position.x - moveSpeed*Time.deltaTime, chickObject.transform.position.y, chickObject.transform.position.z);
            Debug.Log(chickObject.transform.eulerAngles);
        }

        // The clamp runs whether or not the push ran this frame, so wing presses can't raise the
        // chick either.
        if (chickObject.transform.position.y > originalPostionY) {
            chickObject.transform.position = new Vector3(chickObject.transform.position.x, 
                                                         originalPostionY, 
                                                         chickObject.transform.position.z);
        }
        stopRotate = false;
        checkLose();
	}

    /// <summary>
    /// Left wing flap turns the chick clockwise by 2–9 degrees and shifts it right by twice that;
    /// for example, angle 4 gives −4° and +8 in x. It is ignored while stopped.
    /// </summary>
    public void LeftMove() {
        if (gameState == GameState.stop) {
            return;
        }
        
        leftWing.Play("leftWing");
        totalRightClick = 0;
        totalLeftClick ++;
        stopRotate = true;
        int angle = Random.Range(2, 10);
        chickObject.transform.RotateAround(rotatePostion, Vector3.forward, -angle);
        chickObject.transform.position = new Vector3(chickObject.transform.position.x + angle*2, chickObject.transform.position.y, chickObject.transform.position.z);
        // On the sixth straight left press the count restarts and, half the time, an extra −20°
        // turn with a +40 shift over-corrects, punishing presses on one side only.
        if (totalLeftClick > 5) {
            totalLeftClick = 0;

            int direction = Random.Range(0, 2);
            if (direction == 0) {
                chickObject.transform.RotateAround(rotatePostion, Vector3.forward, -20);
                chickObject.transform.position = new Vector3(chickObject.transform.position.x + 40, chickObject.transform.position.y, chickObject.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Mirror of LeftMove: turns the chick counterclockwise and shifts it left.
    /// </summary>
    public void rightMove() {
        if (gameState == GameState.stop) {
            return;
        }
        
        rightWing.Play("rightWing");
        totalLeftClick = 0;
        totalRightClick ++;
        stopRotate = true;
        int angle = Random.Range(2, 10); 
        chickObject.transform.RotateAround(rotatePostion, Vector3.forward, angle);
        chickObject.transform.position = new Vector3(chickObject.transform.position.x - angle*2, chickObject.transform.position.y, chickObject.transform.position.z);
        if (totalRightClick > 5) {
            totalRightClick = 0;

            int direction = Random.Range(0, 2);
            if (direction == 0) {
                chickObject.transform.RotateAround(rotatePostion, Vector3.forward, 20);
                chickObject.transform.position = new Vector3(chickObject.transform.position.x - 40, chickObject.transform.position.y, chickObject.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Losing bands use strict bounds: z between 40 and 50 is a fall to the left, and z between 310
    /// and 320 is a fall to the right.
    /// </summary>
    void checkLose() {
        if (chickObject.transform.eulerAngles.z > 40 && chickObject.transform.eulerAngles.z < 50) { //left
            timeController.stopTime();
            Debug.Log("lose");
            ChangeGameState(GameState.stop);

            chickSprite.spriteId = chickSprite.GetSpriteIdByName("03_chick4");
            // An added Rigidbody uses gravity by default, so the chick falls while the force
            // pushes it toward a point 200 units beside the floor sprite; freezing z keeps it in
            // the 2D plane.
            chickObject.AddComponent<Rigidbody>();
            GameObject obj = GameObject.Find("FloorSprite");
            Vector3 blackHolePosition = new Vector3(obj.transform.position.x - 200, obj.transform.position.y, obj.transform.position.z);
            var direction = blackHolePosition-chickObject.transform.position;
            chickObject.rigidbody.AddForce(direction*25, ForceMode.Force);
            chickObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;

            StartCoroutine(JumpToCalculateScoreScene());
        } else if (chickObject.transform.eulerAngles.z < 320 && chickObject.transform.eulerAngles.z > 310) { //right
            timeController.stopTime();
            Debug.Log("lose");
            ChangeGameState(GameState.stop);

            chickSprite.spriteId = chickSprite.GetSpriteIdByName("03_chick4");
            chickObject.AddComponent<Rigidbody>();
            GameObject obj = GameObject.Find("FloorSprite");
            Vector3 blackHolePosition = new Vector3(obj.transform.position.x + 200, obj.transform.position.y, obj.transform.position.z);
            var direction = blackHolePosition-chickObject.transform.position;
            chickObject.rigidbody.AddForce(direction*25, ForceMode.Force);
            chickObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;

            StartCoroutine(JumpToCalculateScoreScene());
        }
    }

    IEnumerator JumpToCalculateScoreScene() {
        MainController.GetInstance().currentGameLevel = 2;
        // The score is the survival time from the timer, and the 2 s wait lets the fall play out
        // before the scene change.
        MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
        yield return new WaitForSeconds(2.0f);
        Application.LoadLevel("CalculateScoreScene");
    }
		
}
