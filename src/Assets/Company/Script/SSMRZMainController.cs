/*
 * Runs nine rounds in which a veil animation plays, one to six nevus objects are revealed, and the
 * player picks their count from three numbered buttons. StartGame prepares each round and sends
 * the count to the buttons through changeText. CheckWinOrLose stops the timer and, on a correct
 * answer, grades the time with a caption before starting the next round. After the last round the
 * overall time becomes the score and the score scene loads.
 */
using UnityEngine;
using System.Collections;

public class SSMRZMainController : MonoBehaviour {
	
	public delegate void ChangeTextValue(int number);
	public static event ChangeTextValue changeText;
	public delegate void HideTextValue();
	public static event HideTextValue hideText;
	public GameObject veilObject;
	private TimeController timeController;
	private CaptionController captionController;
	private GameState gameState;
	public GameObject[] nevusArray = new GameObject[6];
	private int nevusNumber;
	/// <summary>
	/// This counts remaining rounds, not seconds. Each StartGame decrements it, rounds run at 8
	/// down to 0, and the call that reaches -1 ends the game.
	/// </summary>
	private int totalTime;
	public AudioClip amazedClip;
	
	void Awake(){
		BackgroundMusicController.Instance.ChangePosition();
		totalTime = 9;
		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
		HideAllNevus();
		GameObject go0 = (GameObject)Resources.Load("PauseAndResume");
		Instantiate(go0,go0.transform.position,Quaternion.identity);
	}
	void Start () {
		ChangeGameState(GameState.stop);
		StartCoroutine(PlayReayGoAnimation());
	}
	
	private IEnumerator PlayReayGoAnimation(){
		captionController.startReadyGo();
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(StartGame());
	}
	
	private IEnumerator StartGame(){
		totalTime --;
		if(totalTime < 0){
			JumpToCalculateScoreScene();
			yield break;
		}
		if(hideText != null){
			hideText();
		}
		else{
			Debug.Log("delegate of hideText is null");
		}
		HideAllNevus();
		veilObject.renderer.enabled = true;
		int randomVeilAnimation = Random.Range(0,2);
		if(randomVeilAnimation == 0){
			veilObject.GetComponent<tk2dSpriteAnimator>().Play("leftMove");
		}
		else{
			veilObject.GetComponent<tk2dSpriteAnimator>().Play("rightMove");
		}
		float hideTime = 0.5f;
		// The reveal waits 1 to 2 s while totalTime is 5 or more, and 0.5 s after that.
		if(totalTime >= 5){
			hideTime = Random.Range(1f,2f);
		}
		yield return new WaitForSeconds(hideTime);
		ShowNevus();
		ChangeGameState(GameState.start);
		AudioController.Instance.Play(amazedClip);
		timeController.startTime();
		veilObject.renderer.enabled = false;
		if(changeText != null){
			changeText(nevusNumber);
		}
		else{
			Debug.Log("delegate of changeText is null");
		}
	}

	private void JumpToCalculateScoreScene(){
		MainController controller = MainController.GetInstance();
		controller.currentGameLevel = 1;
		controller.SetCurrentScore(timeController.GetOverallTime());
		Application.LoadLevel("CalculateScoreScene");
	}
	
	private void ChangeGameState(GameState state){
		gameState = state;
	}
	
	//Hide all nevus GameObjects
	private void HideAllNevus(){
		for(int i=0;i<nevusArray.Length;i++){
			GameObject nevusObject = nevusArray[i];
			nevusObject.renderer.enabled = false;
		}
	}
	//Show some nevus GameObjects randomly
	private void ShowNevus(){
		// Random.Range with integers excludes the upper bound, so 1 to 6 nevus are shown, always
		// the first ones in nevusArray.
		nevusNumber = Random.Range(1,7);
		Debug.Log("nevusNumber ++++++"+nevusNumber);
		for(int i=0;i<nevusNumber;i++){
			GameObject nevusObject = nevusArray[i];
			nevusObject.renderer.enabled = true;
		}
	}
	
	public void CheckWinOrLose(int number){
		// Presses outside a revealed round are ignored. A wrong answer only shows a warning, and
		// this class starts no further round for it.
		if(gameState == GameState.stop){
			return;
		}
		timeController.stopTime();
		ChangeGameState(GameState.stop);
		if(number == nevusNumber){
			Debug.Log("Win");
			StartCoroutine(ShowCaptionLevel());
		}
		else{
			captionController.startWarn();
			Debug.Log("Wrong");
		}
	}
	private IEnumerator ShowCaptionLevel(){
		bool isFast = false;
		float waitTime = 1f;
		if(totalTime < 5){
			isFast = true;
			waitTime = 0.3f;
		}
		MainController controller = MainController.GetInstance();
		controller.currentGameLevel = 1;
		GameData data= controller.gamedata[controller.currentGameLevel];
		// Each goal is divided by 9 before it is compared with the timer's durationTime; for
		// example, an sGoal of 9 makes 1 the perfect limit. A time exactly at eGoal / 9 grades as
		// okay, because the good branch uses a strict comparison.
		if(timeController.durationTime <= data.goal.sGoal / 9f){
			captionController.startLevel(GameLevel.perfect,isFast);
		}
		else if(timeController.durationTime > data.goal.sGoal / 9f && timeController.durationTime <= data.goal.bGoal / 9f){
			captionController.startLevel(GameLevel.great,isFast);
		}
		else if(timeController.durationTime > data.goal.bGoal / 9f && timeController.durationTime < data.goal.eGoal / 9f){
			captionController.startLevel(GameLevel.good,isFast);
		}
		else
		{
			captionController.startLevel(GameLevel.okay,isFast);
		}
		yield return new WaitForSeconds(waitTime);
		StartCoroutine(StartGame());
	}
}
