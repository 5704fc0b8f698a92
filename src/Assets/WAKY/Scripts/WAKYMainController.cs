/*
 * Runs a four-round fire game. Each round starts three timed fires and tints a duck sprite from
 * white toward red over each fire's time, and the player puts fires out by index through
 * TurnOffFire. The three values returned by StopTimeWithRecord are summed per round, graded
 * against the level 8 goals, and added to currentScore as a per-round average. After the fourth
 * round, the average over all rounds is sent to the score scene. TimeOut stops play, stops every
 * timer and shows a warning.
 */
using System.Collections;
using UnityEngine;

public class WAKYMainController : MonoBehaviour
{
	public delegate void ChangeButtonEnable(bool isEnable);

	public static event ChangeButtonEnable changeButtonEnable;
	
	public AudioClip bombClip;
	public AudioClip downClip;

	//Controller
	public GameObject[] fireObjectArray = new GameObject[3];
	public tk2dSprite[] duckSpriteArray = new tk2dSprite[3];
	
	private GameState gameState;

	private CaptionController captionController;
	//Store time controller
	private WAKYTimeController[] timeController = new WAKYTimeController[3];

	private int turnOffNumber;
	/// <summary>
	/// Decremented at the top of StartGame, so rounds run at 3, 2, 1 and 0, and the fifth call, at
	/// -1, ends the game.
	/// </summary>
	private int totalTime = 4;
	/// <summary>
	/// Sum of the three recorded values in the current round. ShowCaptionLevel reads it before
	/// StartGame folds it into currentScore and clears it.
	/// </summary>
	private float currentScoreOnce;
	private float currentScore;

	void Awake()
	{
		BackgroundMusicController.Instance.ChangePosition();
		currentScore = 0;
		
		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		timeController[0] = GameObject.Find("TimeSprite0").GetComponent("WAKYTimeController") as WAKYTimeController;
		timeController[1] = GameObject.Find("TimeSprite1").GetComponent("WAKYTimeController") as WAKYTimeController;
		timeController[2] = GameObject.Find("TimeSprite2").GetComponent("WAKYTimeController") as WAKYTimeController;
		
		GameObject mPauseAndResumePrefab = Resources.Load("PauseAndResume") as GameObject;
		Instantiate(mPauseAndResumePrefab, mPauseAndResumePrefab.transform.position, Quaternion.identity);
	}

	// Use this for initialization
	void Start()
	{
		ChangeGameState(GameState.stop);
		StartCoroutine(PlayReadyGoAnimation());
	}

	IEnumerator PlayReadyGoAnimation()
	{
		captionController.startReadyGo();
		yield return new WaitForSeconds(1.5f);
		this.StartGame();
	}

	private void JumpToCalculateScoreScene()
	{
		MainController.GetInstance().currentGameLevel = 8;
		// Example: round averages of 2, 3, 4 and 3 sum to 12, and 12 / 4 = 3 is sent as the score.
		MainController.GetInstance().SetCurrentScore(currentScore/4);
		Application.LoadLevel("CalculateScoreScene");
	}

	private void StartGame()
	{
		// On the first call currentScoreOnce is still 0, so nothing is added. Later calls add the
		// finished round's average of three values.
		currentScore += currentScoreOnce/3;
		currentScoreOnce = 0;
		
		totalTime--;
		
		if (totalTime < 0) {
			JumpToCalculateScoreScene();
			return;
		}

		turnOffNumber = 0;
		for (int i = 0; i < timeController.Length; i++) {
			WAKYTimeController mWAKYTimeController = timeController[i];

			float temp_time = 0;
			if (i == 0) {
				// The last two rounds (totalTime 1 and 0) pass shorter ranges to InitTime, and the
				// value it returns sets how long that duck's tint runs.
				if (totalTime<2) {
					temp_time = mWAKYTimeController.InitTime(3, 5);
				} else {
					temp_time = mWAKYTimeController.InitTime(6, 9);
				}

				// Started by name so that TurnOffFire can stop this coroutine with StopCoroutine
				// and the same string.
				StartCoroutine("ColorChange0", temp_time);
			} else if (i == 1) {
				if (totalTime<2) {
					temp_time = mWAKYTimeController.InitTime(1, 3);
				} else {
					temp_time = mWAKYTimeController.InitTime(5, 7);
				}

				StartCoroutine("ColorChange1", temp_time);
			} else if (i == 2) {
				if (totalTime<2) {
					temp_time = mWAKYTimeController.InitTime(2, 4);
				} else {
					temp_time = mWAKYTimeController.InitTime(7, 9);
				}

				StartCoroutine("ColorChange2", temp_time);
			}
		}

		AudioController.Instance.Play(downClip);
		this.ChangeGameState(GameState.start);
	}

	IEnumerator ColorChange0(float time)
	{
		Debug.Log("time0++++" + time);
		tk2dSprite sprite = duckSpriteArray[0];
		float beginTime = Time.time;
		Color lastColor = Color.red;
		int i = 0;
		while (true) {
			// Waits one frame per step. Example: with time 6, after 3 seconds smoothval is 0.5 and
			// the sprite is halfway from white to red. Once more than 6 seconds pass, the loop
			// exits and the last tint stays.
			yield return 1;
			float yTime = Time.time - beginTime;
			if (yTime > time) {
				break;
			}
			float smoothval = yTime / time;
			Debug.Log("smoothval++++++" + smoothval);
			sprite.color = Color.Lerp(Color.white, lastColor, smoothval);
			i++;
		}
	}
	
	IEnumerator ColorChange1(float time)
	{
		Debug.Log("time1++++" + time);
		tk2dSprite sprite = duckSpriteArray[1];
		float beginTime = Time.time;
		Color lastColor = Color.red;
		int i = 0;
		while (true) {
			yield return 1;
			float yTime = Time.time - beginTime;
			if (yTime > time) {
				break;
			}
			float smoothval = yTime / time;
			sprite.color = Color.Lerp(Color.white, lastColor, smoothval);
			i++;
		}
	}
	
	IEnumerator ColorChange2(float time)
	{
		tk2dSprite sprite = duckSpriteArray[2];
		float beginTime = Time.time;
		Color lastColor = Color.red;
		int i = 0;
		while (true) {
			yield return 1;
			float yTime = Time.time - beginTime;
			if (yTime > time) {
				break;
			}
			float smoothval = yTime / time;
			sprite.color = Color.Lerp(Color.white, lastColor, smoothval);
			i++;
		}
	}

	//Button click
	public void TurnOffFire(int index)
	{
		if (gameState == GameState.stop) {
			return;
		}

		GameObject tempObject = fireObjectArray[index];
		tempObject.renderer.enabled = false;
		// The fire's first child has its renderer hidden too; ChangeGameState(start) shows both
		// again next round.
		tempObject.transform.GetChild(0).gameObject.renderer.enabled = false;

		turnOffNumber++;
		
		if (index==0) {
			StopCoroutine("ColorChange0");
		}else if (index==1) {
			StopCoroutine("ColorChange1");
		}else if (index==2) {
			StopCoroutine("ColorChange2");
		}
			
		WAKYTimeController temp_WAKYTimeController = timeController[index];
		currentScoreOnce += temp_WAKYTimeController.StopTimeWithRecord();

		// Each switch disables itself after one press, so the count reaches 3 only when all three
		// fires are out.
		if (turnOffNumber == 3) {
			this.ChangeGameState(GameState.stop);
			Debug.Log("turnOffNumber == 3");
			StartCoroutine(ShowCaptionLevel());
		}
	}

	private void ChangeGameState(GameState state)
	{
		gameState = state;
		if (state == GameState.start) {
			changeButtonEnable(true);

			// Entering start shows all fires again, undoing the previous round's TurnOffFire
			// hiding.
			foreach (GameObject mGameObject in fireObjectArray) {
				mGameObject.renderer.enabled = true;
				mGameObject.transform.GetChild(0).gameObject.renderer.enabled = true;
			}
		} else {
			changeButtonEnable(false);
		}
	}

	public void TimeOut(int index)
	{
		tk2dSprite tempSprite = duckSpriteArray[index];
		tempSprite.spriteId = tempSprite.GetSpriteIdByName("09_duck2");
		
		ChangeGameState(GameState.stop);

		AudioController.Instance.Play(bombClip);
		
		foreach (WAKYTimeController temp_WAKYTimeController in timeController) {
			temp_WAKYTimeController.StopTime();
		}

		captionController.startWarn();
	}

	IEnumerator ShowCaptionLevel()
	{
		bool isFast = false;
		float waitTime = 1f;
		if (totalTime < 2) {
			isFast = true;
			waitTime = 0.3f;
		}

		MainController mainController = MainController.GetInstance();
		mainController.currentGameLevel = 8;
		GameData gameData = mainController.gamedata[mainController.currentGameLevel];
	
		// Lower averages earn higher grades: up to sGoal is perfect, up to bGoal is great, below
		// eGoal is good, and anything else is okay.
		if (currentScoreOnce/3 <= gameData.goal.sGoal) {
			captionController.startLevel(GameLevel.perfect, isFast);

		} else if (currentScoreOnce/3 > gameData.goal.sGoal && currentScoreOnce/3<= gameData.goal.bGoal) {
			captionController.startLevel(GameLevel.great, isFast);
		} else if (currentScoreOnce/3 > gameData.goal.bGoal && currentScoreOnce/3 < gameData.goal.eGoal) {
			captionController.startLevel(GameLevel.good, isFast);
		} else {
			captionController.startLevel(GameLevel.okay, isFast);
		}

		yield return new WaitForSeconds(waitTime);
		this.StartGame();
	}
}
