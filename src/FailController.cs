/*
 * Drives the level-failed screen. Awake looks up scene objects by name, writes the player's score
 * and the goal needed to pass from the current level's data, and hides the skip button when
 * skipping has no use. Start then plays a two-step drop animation with sounds. Each of the three
 * buttons plays the click sound first, then returns to the list, shows the use-key tips, or
 * replays the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FailController : MonoBehaviour {
	
	private GameObject kidObject;
	private GameObject prisonObject;
	
	private tk2dUIItem listButton;
	private tk2dUIItem skipButton;
	private tk2dUIItem replayButton;
	
	private tk2dTextMesh goalText;
	private tk2dTextMesh scoreText;
	
	public AudioClip failShoutClip;
	public AudioClip failDropClip;
	
	private MainController mainController;
	
	void Awake(){
		kidObject = GameObject.Find("KidSprite");
		prisonObject = GameObject.Find("PrisonSprite");
		
		listButton = GameObject.Find("ListButton").GetComponent<tk2dUIItem>();
		skipButton = GameObject.Find("SkipButton").GetComponent<tk2dUIItem>();
		replayButton = GameObject.Find("ReplayButton").GetComponent<tk2dUIItem>();
		
		goalText = GameObject.Find("PrisonSprite/KanbanSprite/GoalText").GetComponent<tk2dTextMesh>();
		scoreText = GameObject.Find("PrisonSprite/KanbanSprite/ScoreText").GetComponent<tk2dTextMesh>();
		
		mainController = MainController.GetInstance();
		// PTS levels use plain float formatting and all others use two decimals. When sGoal is
		// above eGoal, higher is better, so with sGoal 100 and eGoal 20 the goal reads "> = 20
		// PTS"; otherwise it reads "< = " followed by eGoal.
		if(mainController.gamedata[mainController.currentGameLevel].unit == "PTS"){
			scoreText.text = mainController.currentScore.ToString()
	                + " " + mainController.gamedata[mainController.currentGameLevel].unit;
	        string compareString = mainController.gamedata[mainController.currentGameLevel].goal.sGoal > 
	            mainController.gamedata[mainController.currentGameLevel].goal.eGoal ?
	            "> = " : "< = ";
	        goalText.text = compareString + 
	            mainController.gamedata[mainController.currentGameLevel].goal.eGoal.ToString() + 
	            " " + mainController.gamedata[mainController.currentGameLevel].unit;
		}else{
			scoreText.text = mainController.currentScore.ToString("f2")
	                + " " + mainController.gamedata[mainController.currentGameLevel].unit;
	        string compareString = mainController.gamedata[mainController.currentGameLevel].goal.sGoal > 
	            mainController.gamedata[mainController.currentGameLevel].goal.eGoal ?
	            "> = " : "< = ";
	        goalText.text = compareString + 
	            mainController.gamedata[mainController.currentGameLevel].goal.eGoal.ToString("f2") + 
	            " " + mainController.gamedata[mainController.currentGameLevel].unit;
		}
		
        scoreText.Commit();
        goalText.Commit();
			
		// Level 23 is the last index, so it is checked first to keep currentGameLevel + 1 inside
		// the 24-entry array. Skip is hidden there and whenever the next level is already
		// unlocked, and replay is then moved to x 320.
		if(mainController.currentGameLevel != 23){
			if(mainController.gamedata[mainController.currentGameLevel + 1].unlock){
				skipButton.gameObject.SetActive(false);
				replayButton.transform.position = new Vector3(320f, replayButton.transform.position.y, replayButton.transform.position.z);
				Debug.Log(replayButton.transform.position);
			}
		}else{
			skipButton.gameObject.SetActive(false);
			replayButton.transform.position = new Vector3(320f, replayButton.transform.position.y, replayButton.transform.position.z);
			Debug.Log(replayButton.transform.position);
		}
	}
	
	void Start(){
		StartCoroutine(moveAnimation());
	}
	
	/// <summary>
	/// The kid slides down 900 units over 0.5 seconds; after waiting for that move to finish, the
	/// prison drops 1000 units, each with its own sound.
	/// </summary>
	private IEnumerator moveAnimation(){
		iTween.MoveTo(kidObject, 
			new Vector3(kidObject.transform.position.x, 
			kidObject.transform.position.y - 900f,
			kidObject.transform.position.z), 0.5f);
		AudioController.Instance.Play(failShoutClip);
		
		yield return new WaitForSeconds(0.5f);
		
		iTween.MoveTo(prisonObject, 
			new Vector3(prisonObject.transform.position.x, 
			prisonObject.transform.position.y - 1000f,
			prisonObject.transform.position.z), 0.5f);
		AudioController.Instance.Play(failDropClip);
	}
	
	/// <summary>
	/// Relies on Awake having already found the buttons, which Unity runs before OnEnable.
	/// </summary>
	void OnEnable(){
		listButton.OnClick += BackToList;
		skipButton.OnClick += Skip;
		replayButton.OnClick += Replay;
	}
	
	void OnDisable(){
		listButton.OnClick -= BackToList;
		skipButton.OnClick -= Skip;
		replayButton.OnClick -= Replay;
	}
	
	private void BackToList(){
		AudioController.Instance.PlayButtonAudio();
		Application.LoadLevel("TransitionalScene");
	}
	
	private void Skip(){
		AudioController.Instance.PlayButtonAudio();
		// Loads the Tips_UseKey prefab and spawns it at the position stored in the prefab.
		GameObject tipsUseKeyObject = Resources.Load("Tips_UseKey") as GameObject;
		Instantiate(tipsUseKeyObject, tipsUseKeyObject.transform.position, Quaternion.identity);
	}
	
	private void Replay(){
		AudioController.Instance.PlayButtonAudio();
		Application.LoadLevel("GameNameScene");
	}
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Application.platform == RuntimePlatform.Android){
				Application.LoadLevel("TransitionalScene");
			}
		}
	}
}
