/*
 * Runs a whack-a-mole loop over three moles and three hammers. Each round draws a layout from a
 * fixed pool, raises the moles with iTween, allows hits for 1.5 seconds, then lowers them and
 * starts the next round. Control goes from StartGame to ChangeMole and ShowMole, then
 * WaitForAnimationFinsih(true), the Update timeout, HideMole and WaitForAnimationFinsih(false),
 * and back to StartGame. gameState gates BreakMole, and the static event keeps the buttons in
 * step. Moles are told apart only by their GameObject name, and once the pool is used up the
 * points go to the score scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class BJYSMainController : MonoBehaviour
{
	//Bad moles
	private const string badMoleName = "badmole";
	//Good moles
	private const string goodMoleName = "goodmole";
	
	private GameObject[] hammerArray;
	
	public delegate void ChangeButtonEnable (bool isEnable);

	/// <summary>
	/// Raised by ChangeGameState with true on entering the start state and false otherwise; the
	/// button controller subscribes to it.
	/// </summary>
	public static event ChangeButtonEnable changeButtonEnable;
	private GameState gameState;

	private GameObject[] moleArray;
	/// <summary>
	/// Pool of layouts, one removed per round: 1 means one good mole, 2 means one bad mole, and 3
	/// means all good. Its ten entries match the ten rounds that totalTime allows.
	/// </summary>
	private ArrayList moleNumberArray;
	private CaptionController captionController;
	private PtsController ptsController;

	/// <summary>
	/// Seconds left to hit in the current round. StartGame resets it to 1.5, and Update counts it
	/// down only while the state is start.
	/// </summary>
	private float durationTime;
	private int totalTime;
	private int moleNumber;

	void Awake()
	{
		BackgroundMusicController.Instance.ChangePosition();
		
		// StartGame decrements before use, so rounds run with totalTime 9 down to 0 (ten rounds),
		// and the eleventh call, at -1, ends the game.
		totalTime = 10;

		moleNumberArray = new ArrayList();
		moleNumberArray.Add(1);
		moleNumberArray.Add(1);
		moleNumberArray.Add(1);
		moleNumberArray.Add(2);
		moleNumberArray.Add(2);
		moleNumberArray.Add(2);
		moleNumberArray.Add(2);
		moleNumberArray.Add(2);
		moleNumberArray.Add(2);
		moleNumberArray.Add(3);

		//Set all moles position
		moleArray = new GameObject[3];
		for (int i = 0; i < moleArray.Length; i++) {
			GameObject tempObject = GameObject.Find("MoleSprite" + i);
			moleArray[i] = tempObject;
		}
		
		//Set all hammers
		hammerArray = new GameObject[3];
		for (int i = 0; i < hammerArray.Length; i++) {
			GameObject tempObject = GameObject.Find("HammerSprite" + i);
			hammerArray[i] = tempObject;
		}
		
		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		ptsController = GameObject.Find("PtsSprite").GetComponent<PtsController>();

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

	private void StartGame()
	{
		totalTime--;
		Debug.Log(totalTime);
		// Example: on the first call totalTime becomes 9 and a random entry is removed. By the
		// call where it reaches 0, only one entry is left, and it is taken at index 0.
		if (totalTime > 0) {
			int randomIndex = UnityEngine.Random.Range(0, moleNumberArray.Count);
			moleNumber = (int)moleNumberArray[randomIndex];
			moleNumberArray.RemoveAt(randomIndex);
		} else if (totalTime == 0) {
			moleNumber = (int)moleNumberArray[0];
			moleNumberArray.RemoveAt(0);
		} else {
			JumpToCalculateScoreScene();
			return;
		}

		durationTime = 1.5f;

		ChangeMole();
		ShowMole();
	}

	private void JumpToCalculateScoreScene()
	{
		MainController.GetInstance().currentGameLevel = 7;
		MainController.GetInstance().SetCurrentScore(ptsController.GetNumber());
		Application.LoadLevel("CalculateScoreScene");
	}

	private void ChangeMole()
	{
		// BreakMole checks the mole's name, not its sprite. Sprite 08_mole3 goes with badMoleName
		// and 08_mole0 with goodMoleName.
		switch (moleNumber) {
		case 1:
		{
			int randomIndex = UnityEngine.Random.Range(0, 3);
			for (int i = 0; i < moleArray.Length; i++) {
				GameObject tempObject = moleArray[i];
				if (i != randomIndex) {
					tk2dSprite mScript = tempObject.GetComponent("tk2dSprite") as tk2dSprite;
					mScript.spriteId = mScript.GetSpriteIdByName("08_mole3");
					tempObject.name = badMoleName;
				} else {
					tk2dSprite mScript = tempObject.GetComponent("tk2dSprite") as tk2dSprite;
					mScript.spriteId = mScript.GetSpriteIdByName("08_mole0");
					tempObject.name = goodMoleName;
				}
			}
			break;
		}

		case 2:
		{
			int randomIndex = UnityEngine.Random.Range(0, 3);
			for (int i = 0; i < moleArray.Length; i++) {
				GameObject tempObject = moleArray[i];
				if (i == randomIndex) {
					tk2dSprite mScript = tempObject.GetComponent("tk2dSprite") as tk2dSprite;
					mScript.spriteId = mScript.GetSpriteIdByName("08_mole3");
					tempObject.name = badMoleName;
				} else {
					tk2dSprite mScript = tempObject.GetComponent("tk2dSprite") as tk2dSprite;
					mScript.spriteId = mScript.GetSpriteIdByName("08_mole0");
					tempObject.name = goodMoleName;
				}
			}
			break;
		}

		case 3:
		{
			for (int i = 0; i < moleArray.Length; i++) {
				GameObject tempObject = moleArray[i];
			
				tk2dSprite mScript = tempObject.GetComponent("tk2dSprite") as tk2dSprite;
				mScript.spriteId = mScript.GetSpriteIdByName("08_mole0");
				tempObject.name = goodMoleName;
			}
			break;
		}
		}
	}

	private void ShowMole()
	{
		for (int i = 0; i < moleArray.Length; i++) {
			GameObject tempObject = moleArray[i];
			Hashtable parameters = new Hashtable();
			parameters.Add("easeType", iTween.EaseType.linear);
			parameters.Add("time", 0.3f);
			parameters.Add("NamedValueColor", "_SpecColor");
			parameters.Add("delay", 0.0f);
			parameters.Add("lookType", "none");
			// Only the last mole's tween carries the callback, so WaitForAnimationFinsih runs once
			// per raise rather than three times.
			if (i == 2) {//It can set oncompleteparams to false after second time,so i change it to the last one.
				parameters.Add("oncomplete", "WaitForAnimationFinsih");
				parameters.Add("oncompleteparams", true);
				parameters.Add("oncompletetarget", this.gameObject);
			}

			Vector3 positionY;
			positionY = new Vector3(tempObject.transform.position.x, tempObject.transform.position.y + 200f, tempObject.transform.position.z);

			parameters.Add("position", positionY);

			iTween.MoveTo(tempObject, parameters);
		}
	}

	private void HideMole()
	{
		for (int i = 0; i < moleArray.Length; i++) {
			GameObject tempObject = moleArray[i];
			Hashtable parameters = new Hashtable();
			parameters.Add("easeType", iTween.EaseType.linear);
			parameters.Add("time", 0.3f);
			parameters.Add("NamedValueColor", "_SpecColor");
			parameters.Add("delay", 0.0f);
			parameters.Add("lookType", "none");
			if (i == 2) {//It can set oncompleteparams to false after second time,so i change it to the last one.
				parameters.Add("oncomplete", "WaitForAnimationFinsih");
				parameters.Add("oncompleteparams", false);
				parameters.Add("oncompletetarget", this.gameObject);
			}

			Vector3 positionY;
			// Mirrors ShowMole's 200-unit rise. The callback passes false so the next round starts
			// once the moles are down.
			positionY = new Vector3(tempObject.transform.position.x, tempObject.transform.position.y - 200f, tempObject.transform.position.z);

			parameters.Add("position", positionY);

			iTween.MoveTo(tempObject, parameters);
		}
	}

	/// <summary>
	/// Reached as iTween's completion callback. With true it opens the hitting window. With false
	/// it hides all hammers and, while totalTime is above 5, waits 0.5 seconds before the next
	/// round, so later rounds follow without a pause.
	/// </summary>
	IEnumerator WaitForAnimationFinsih(bool isStart)
	{
		if (isStart) {
			Debug.Log("change game state is start");
			ChangeGameState(GameState.start);
		} else {
			for (int i = 0; i < hammerArray.Length; i++) {
				hammerArray[i].renderer.enabled = false;
			}
			if (totalTime > 5)
				yield return new WaitForSeconds(0.5f);
			this.StartGame();
		}
	}

	public void BreakMole(int index)
	{
		if (gameState == GameState.stop)
			return;
		
		// A good mole can be hit more than once per round: its name is not changed, so each hit
		// adds a point.
		GameObject tempObject = moleArray[index];
		
		if (tempObject.name == goodMoleName) {
			tempObject.GetComponent<tk2dSpriteAnimator>().Play("clickMole");

			ptsController.AddNumber();
			ptsController.animation.Play("NumberShake");
			
			// Stopping this hammer's running tween and its pending hide lets a quick second hit
			// restart the swing instead of the earlier hide cutting it short.
			iTween.Stop(hammerArray[index]);
			StopCoroutine("HideHammer" + index);
			this.HammerAnimation(index);
		} else {
			// A bad mole ends play with a warning. Update does not count down in the stop state,
			// so nothing here schedules HideMole or a next round.
			this.ChangeGameState(GameState.stop);
			captionController.startWarn();
		}
	}
	
	private void HammerAnimation(int index)
	{
		GameObject tempObject = hammerArray[index];
		tempObject.renderer.enabled = true;
		// The swing turns from -20 to 20 degrees around z in 0.05 seconds, then HideHammer plus
		// the index is called with the hammer as its argument.
		tempObject.transform.eulerAngles = new Vector3(0f, 0f, -20f);
		
		Hashtable parameters = new Hashtable();
		parameters.Add("easeType", iTween.EaseType.linear);
		parameters.Add("time", 0.05f);
		parameters.Add("NamedValueColor", "_SpecColor");
		parameters.Add("delay", 0.0f);
		parameters.Add("lookType", "none");
		parameters.Add("oncomplete", "HideHammer" + index);
		parameters.Add("oncompleteparams", tempObject);
		parameters.Add("oncompletetarget", this.gameObject);
		
		Vector3 rotation;
		rotation = new Vector3(0f, 0f, 20f);
		
		parameters.Add("rotation", rotation);
		iTween.RotateTo(tempObject, parameters);
	}
	
	/// <summary>
	/// There is one coroutine per hammer index, so the name built in BreakMole targets only that
	/// hammer's pending hide. Each one hides its hammer 0.2 seconds after the swing.
	/// </summary>
	IEnumerator HideHammer0 (GameObject tempObject)
	{
		yield return new WaitForSeconds(0.2f);
		tempObject.renderer.enabled = false;
	}
	
	IEnumerator HideHammer1 (GameObject tempObject)
	{
		yield return new WaitForSeconds(0.2f);
		tempObject.renderer.enabled = false;
	}
	
	IEnumerator HideHammer2 (GameObject tempObject)
	{
		yield return new WaitForSeconds(0.2f);
		tempObject.renderer.enabled = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (gameState == GameState.start) {
			durationTime -= Time.deltaTime;

			//No interaction in specied duration,hide all moles and change the game state.
			if (durationTime < 0) {
				ChangeGameState(GameState.stop);
				HideMole();
			}
		}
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
