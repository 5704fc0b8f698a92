/*
 * Runs a dart-throwing game loop. After the ready-go caption, the dial spins by a random number of
 * tenth-turns through iTween, and when the spin ends CheckCanShot opens a shooting window whose
 * kind depends on the parity of all spins so far. Clicks sent to ClickButton add a dart and either
 * score a point or end the game. StartGame, DialRotateAnimation and CheckCanShot repeat in that
 * order until totalTime reaches zero, then the points go to MainController and the score scene
 * loads.
 */
using UnityEngine;
using System.Collections;

public class BYSWMainController : MonoBehaviour
{
    public delegate void ChangeButtonEnable(bool isEnable);

    /// <summary>
    /// Raised by ChangeGameState with true only when the state becomes start, so subscribed buttons
    /// accept input only during a shooting window.
    /// </summary>
    public static event ChangeButtonEnable changeButtonEnable;

    private GameState gameState;

    private CaptionController captionController;
    private PtsController ptsController;

    private GameObject dialSprite;
    private tk2dStaticSpriteBatcher dartBatcher;
    private GameObject dartPrefab;
    private Vector3 dartPosition;
    /// <summary>
    /// Seconds a shooting window lasts after an even-parity spin; odd-parity windows use a fixed
    /// 0.5 seconds instead.
    /// </summary>
    private float durationTime;
    /// <summary>
    /// Running sum of every spin's tenth-turn count; its parity, not the last spin alone, decides
    /// canShot. Example: spins of 5 then 7 give 12, which is even.
    /// </summary>
    private int dialRotateNumber;
    /// <summary>
    /// Even-parity windows still to play; forced to 0 by a bad shot so the next StartGame ends the
    /// game.
    /// </summary>
    private int totalTime;
    private bool canShot;
    private ArrayList dartlist;

    public AudioClip rollingClip;
    public AudioClip startClip;

    void Awake()
    {
        durationTime = 1.5f;
        totalTime = 12;
        dialRotateNumber = 0;

        BackgroundMusicController.Instance.ChangePosition();

        captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
        ptsController = GameObject.Find("PtsSprite").GetComponent<PtsController>();
        
        GameObject pauseAndResume = Resources.Load("PauseAndResume") as GameObject;
        Instantiate(pauseAndResume, pauseAndResume.transform.position, Quaternion.identity);

        dartPrefab = Resources.Load("DartPrefab") as GameObject;
        dialSprite = GameObject.Find("DialSprite");
        dartBatcher = GameObject.Find("DialSprite/DartBatcher").GetComponent<tk2dStaticSpriteBatcher>();
        dartPosition = GameObject.Find("HoleSprite").transform.position;
        dartlist = new ArrayList();
    }

    void Start()
    {
        // Input starts disabled so clicks during the ready-go caption are ignored.
        ChangeGameState(GameState.stop);
        StartCoroutine(PlayReadyGoAnimation());
    }

    private IEnumerator PlayReadyGoAnimation()
    {
        captionController.startReadyGo();
        yield return new WaitForSeconds(1.5f);
        StartGame();
    }

    private void StartGame()
    {
        if (totalTime <= 0)
        {
            StartCoroutine(JumpToCalculateScoreScene());
            return;
        }
        AudioController.Instance.Play(rollingClip);
        DialRotateAnimation();
    }

    private IEnumerator JumpToCalculateScoreScene()
    {
        yield return new WaitForSeconds(0.5f);
        MainController.GetInstance().currentGameLevel = (int)GAME.BYSW;
        MainController.GetInstance().SetCurrentScore(ptsController.GetNumber());
        Application.LoadLevel("CalculateScoreScene");
    }

    public void ClickButton()
    {
        if (gameState == GameState.stop)
            return;
        createDartSprite();
        // A dart is drawn either way. A click in an odd-parity window zeroes totalTime and stops
        // the dial, so when CheckCanShot's 0.5-second wait ends, StartGame goes to the score
        // scene.
        if (canShot)
        {
            ptsController.AddNumber();
        }
        else
        {
            ChangeGameState(GameState.stop);
            totalTime = 0;
            iTween.Stop(dialSprite);
            captionController.startWarn();
        }
    }

    private void createDartSprite()
    {
        // Integer Random.Range excludes its maximum, so each offset is -5 to 4 units around the
        // hole; z comes from the prefab.
        Vector3 position = new Vector3(dartPosition.x + UnityEngine.Random.Range(-5, 5),
            dartPosition.y + UnityEngine.Random.Range(-5, 5),
            dartPrefab.transform.position.z);
        var dart = Instantiate(dartPrefab, position, Quaternion.identity) as GameObject;
        tk2dSprite sprite = dart.GetComponent<tk2dSprite>();
        sprite.spriteId = sprite.GetSpriteIdByName("20_dart" + UnityEngine.Random.Range(0, 4));
        dart.transform.localScale = new Vector3(10f, 10f, 1);
        Vector3 scale = new Vector3(1f, 1f, 1);
        // The dart starts ten times larger and shrinks to normal size over 0.1 seconds.
        iTween.ScaleTo(dart, scale, 0.1f);
        dart.transform.parent = dartBatcher.transform;
        dartlist.Add(dart);
        // Once more than 30 darts exist the 15 oldest are destroyed, so the list then holds 16.
        if(dartlist.Count > 30)
        {
            for(int i=0; i<15; i++)
            {
                GameObject temp = (GameObject)dartlist[0];
                dartlist.Remove(temp);
                Destroy(temp);
            }
        }
    }

    private void DialRotateAnimation()
    {
        // Spins are 4 to 19 tenth-turns. While totalTime is above 6, each step beyond 8 adds 0.2
        // seconds: 13 steps take 1 + 5 × 0.2 = 2 seconds and turn 13 × 360 / 10 = 468 degrees in
        // integer math.
        int rotateNumber = UnityEngine.Random.Range(4, 20);
        float time = 1f;
        if (totalTime > 6 && rotateNumber > 8)
        {
            time = time + (rotateNumber-8) * 0.2f;
        }
        dialRotateNumber = dialRotateNumber + rotateNumber;
        Hashtable hash = new Hashtable();
        hash.Add("easeType", iTween.EaseType.easeInCubic);
        hash.Add("time", time);
        hash.Add("NamedValueColor", "_SpecColor");
        hash.Add("delay", 0f);
        hash.Add("lookType", "none");
        // iTween calls CheckCanShot on this object when the spin ends, which keeps the round loop
        // going.
        hash.Add("oncomplete", "CheckCanShot");
        hash.Add("oncompletetarget", gameObject);
        Vector3 amount = new Vector3(0f, 0f, rotateNumber * 360 / 10);
        hash.Add("amount", amount);
        iTween.RotateAdd(dialSprite, hash);
    }

    private IEnumerator CheckCanShot()
    {
        AudioController.Instance.Stop();
        AudioController.Instance.Play(startClip);
        ChangeGameState(GameState.start);
        // Even parity lets clicks score and counts totalTime down; in an odd-parity window any
        // click ends the game.
        if (dialRotateNumber % 2 == 0){
            canShot = true;
            totalTime -= 1;
            yield return new WaitForSeconds(durationTime);
        }else
        {
            canShot = false;
            yield return new WaitForSeconds(0.5f);
        }
        ChangeGameState(GameState.stop);
        StartGame();
    }

    private void ChangeGameState(GameState state)
    {
        gameState = state;
        if (state == GameState.start)
        {
            changeButtonEnable(true);
        }else
        {
            changeButtonEnable(false);
        }
    }
}
