/*
 * Runs a twelve-round balloon game. Each round shows a randomly drawn number of balloons whose
 * colours were set once at load, and times the player. Each ShootTheBalloon call pops the front
 * balloon and spawns a bad balloon set up with that balloon's colour index. Reaching the count
 * exactly grades the round time against the level 6 goals scaled by balloon count, while shooting
 * past it flashes the shot marks and shows a warning. Once the pool of counts is used up, the
 * TimeController's overall time goes to the score scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class WGSQQMainController : MonoBehaviour
{
	public GameObject badBalloonPrefab;
	public GameObject shootSpritePrefab;

	private GameObject[] balloonArray;
	private ArrayList balloonNumberArray;
	private ArrayList currentBalloonArray;
	
	public delegate void ChangeButtonEnable (bool isEnable);

	public static event ChangeButtonEnable changeButtonEnable;
	private GameState gameState;

	private CaptionController captionController;
	private TimeController timeController;

	private int totalTime;
	private int balloonNumber;
	private int clickNmuber;

	void Awake()
	{
		BackgroundMusicController.Instance.ChangePosition();

		totalTime = 12;

		// Twelve counts for twelve rounds: StartGame removes one per round while totalTime runs
		// from 11 down to 0, and the call at -1 ends the game.
		balloonNumberArray = new ArrayList();
		balloonNumberArray.Add(2);
		balloonNumberArray.Add(4);
		balloonNumberArray.Add(4);
		balloonNumberArray.Add(5);
		balloonNumberArray.Add(5);
		balloonNumberArray.Add(6);
		balloonNumberArray.Add(7);
		balloonNumberArray.Add(8);
		balloonNumberArray.Add(9);
		balloonNumberArray.Add(10);
		balloonNumberArray.Add(11);
		balloonNumberArray.Add(11);

		balloonArray = new GameObject[11];
		for (int i = 0; i < balloonArray.Length; i++) {
			GameObject tempObject = GameObject.Find("balloonSprite" + i);
			tk2dSprite mScript = tempObject.GetComponent("tk2dSprite") as tk2dSprite;
			// Int Random.Range excludes 5, so each balloon gets colour 0 to 4 once and keeps it
			// for all rounds. The tag records the colour for ShowBadBallon.
			int randomInt = UnityEngine.Random.Range(0, 5);
			mScript.spriteId = mScript.GetSpriteIdByName("07_balloon" + randomInt);
			tempObject.tag = "07_balloon" + randomInt;
			tempObject.renderer.enabled = false;
			balloonArray[i] = tempObject;
		}

		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();

		GameObject mPauseAndResumePrefab = Resources.Load("PauseAndResume") as GameObject;
		Instantiate(mPauseAndResumePrefab, mPauseAndResumePrefab.transform.position, Quaternion.identity);
	}

	// Use this for initialization
	void Start()
	{
		StartCoroutine(PlayReadyGoAnimation());
	}

	IEnumerator PlayReadyGoAnimation()
	{
		captionController.startReadyGo();
		yield return new WaitForSeconds(1.5f);
		this.StartGame();
	}

	private void StartGame()
	{
		totalTime--;
		if (totalTime < 0) {
			JumpToCalculateScoreScene();
			return;
		}

		clickNmuber = 0;
		int randomIndex = UnityEngine.Random.Range(0, balloonNumberArray.Count);
		balloonNumber = (int)balloonNumberArray[randomIndex];
		balloonNumberArray.RemoveAt(randomIndex);

		currentBalloonArray = new ArrayList();
		// Balloons are used in array order, so a count of 4 shows balloonSprite0 to
		// balloonSprite3, and the largest count, 11, uses them all.
		for (int i = 0; i < balloonNumber; i++) {
			GameObject tempObject = balloonArray[i];
			tempObject.renderer.enabled = true;
			currentBalloonArray.Add(tempObject);
		}

		timeController.startTime();

		this.ChangeGameState(GameState.start);
	}

	private void JumpToCalculateScoreScene()
	{
		MainController.GetInstance().currentGameLevel = 6;
		MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
		Application.LoadLevel("CalculateScoreScene");
	}

	public void ShootTheBalloon()
	{
		if (gameState == GameState.stop)
			return;

		clickNmuber++;
		// Extra shots can only arrive after the count was reached, during CheckWinOrLose's
		// 0.3-second wait while the state is still start. Each one spawns a shot mark offset up to
		// 100 by 40 units from the prefab position.
		if (clickNmuber > balloonNumber) {
			Debug.Log("over top");

			Vector3 tempPosition = new Vector3(shootSpritePrefab.transform.position.x + UnityEngine.Random.Range(-100, 100), shootSpritePrefab.transform.position.y + UnityEngine.Random.Range(-40, 40), shootSpritePrefab.transform.position.z);
			Instantiate(shootSpritePrefab, tempPosition, Quaternion.identity);
		} else {
			if (clickNmuber == balloonNumber) {
				StartCoroutine(CheckWinOrLose());
			}

			// Used as a queue: balloons pop from the front in display order.
			GameObject tempObject = (GameObject)currentBalloonArray[0];
			tempObject.renderer.enabled = false;
			ShowBadBallon(tempObject);
			currentBalloonArray.RemoveAt(0);
		}
	}

	private void ShowBadBallon(GameObject tempObject)
	{
		GameObject newBadBalloon = Instantiate(badBalloonPrefab, tempObject.transform.position, Quaternion.identity) as GameObject;
		WGSQQBadController mWGSQQBadController = newBadBalloon.GetComponent<WGSQQBadController>();

		// A tag outside 07_balloon0 to 07_balloon4 matches no case and leaves InitBadBalloon
		// uncalled.
		switch (tempObject.tag) {
		case "07_balloon0":
			mWGSQQBadController.InitBadBalloon(0);
			break;
		case "07_balloon1":
			mWGSQQBadController.InitBadBalloon(1);
			break;
		case "07_balloon2":
			mWGSQQBadController.InitBadBalloon(2);
			break;
		case "07_balloon3":
			mWGSQQBadController.InitBadBalloon(3);
			break;
		case "07_balloon4":
			mWGSQQBadController.InitBadBalloon(4);
			break;
		}
	}

	IEnumerator CheckWinOrLose()
	{
		// Stops the clock at the exact-count shot, then keeps accepting shots for 0.3 seconds, so
		// an overshoot can still turn the round into a loss.
		timeController.stopTime();
		yield return new WaitForSeconds(0.3f);

		this.ChangeGameState(GameState.stop);
		if (clickNmuber == balloonNumber) {
			StartCoroutine(ShowCaptionLevel());
		} else if (clickNmuber > balloonNumber) {
			GameObject[] temp_ShootArray = GameObject.FindGameObjectsWithTag("shoot");
			// Six toggles 0.1 seconds apart blink the shot marks three times before the warning.
			int showTime = 6;
			while (showTime > 0) {
				for (int i = 0; i < temp_ShootArray.Length; i++) {
					GameObject temp_Shoot = temp_ShootArray[i];
					temp_Shoot.renderer.enabled = !temp_Shoot.renderer.enabled;
				}
				showTime--;
				yield return new WaitForSeconds(0.1f);
			}

			captionController.startWarn();
		}
	}

	IEnumerator ShowCaptionLevel()
	{
		bool isFast = false;
		float waitTime = 1f;
		// Rounds with totalTime below 5, the last five, use the fast caption and a 0.3-second
		// pause.
		if (totalTime < 5) {
			isFast = true;
			waitTime = 0.3f;
		}

		MainController mainController = MainController.GetInstance();
		mainController.currentGameLevel = 6;
		GameData gameData = mainController.gamedata[mainController.currentGameLevel];

		float temp_time = timeController.durationTime;
		// Each goal is scaled by balloonNumber / 82. Example: with an sGoal of 41 and 4 balloons,
		// 41 / 82 * 4 = 2, so a time of up to 2 is perfect.
		if (temp_time <= gameData.goal.sGoal / 82f * balloonNumber) {
			captionController.startLevel(GameLevel.perfect, isFast);
		} else if (temp_time > gameData.goal.sGoal / 82f * balloonNumber && temp_time <= gameData.goal.bGoal / 82f * balloonNumber) {
			captionController.startLevel(GameLevel.great, isFast);
		} else if (temp_time > gameData.goal.bGoal / 82f * balloonNumber && temp_time < gameData.goal.eGoal / 82f * balloonNumber) {
			captionController.startLevel(GameLevel.good, isFast);
		} else {
			captionController.startLevel(GameLevel.okay, isFast);
		}

		yield return new WaitForSeconds(waitTime);
		this.StartGame();
	}

	private void ChangeGameState(GameState state)
	{
		gameState = state;
		if (state == GameState.start) {
			changeButtonEnable(true);
		} else {
			changeButtonEnable(false);
		}
	}

}
