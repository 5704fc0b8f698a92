/*
 * Builds the level introduction screen. Start reads the current level's data, parks the pointer
 * under the best grade reached, fills in the introduction and the six grade thresholds, then
 * slides the score panel in; when that move completes, the pointer blinks. The play button loads
 * the level's scene, and Escape on Android returns to the transitional scene.
 */
using UnityEngine;
using System.Collections;

public class IntroduceController : MonoBehaviour {
	private GameData gameData;
	public GameObject scoreBgObject;
	public GameObject pointerObject;
	public tk2dTextMesh s_text;
	public tk2dTextMesh a_text;
	public tk2dTextMesh b_text;
	public tk2dTextMesh c_text;
	public tk2dTextMesh d_text;
	public tk2dTextMesh e_text;
	public tk2dUIItem playButton;
	public tk2dTextMesh introduceText;
	
	private MainController mainController;
		
	void Start () {
		// Moves the shared background music to this scene's camera and sets it to 0.3 volume if
		// music is on.
		BackgroundMusicController.Instance.ChangePosition();
		mainController = MainController.GetInstance();
		gameData = mainController.gamedata[mainController.currentGameLevel];
		ChangePointerPosition();
		InitGoalText();
		ScoreBgAnimation();
	}
	
	private void InitGoalText(){
		introduceText.text = gameData.introduce;
		introduceText.Commit();
		// Levels measured in "S" show two decimals, so 12.5 becomes "12.50"; every other unit uses
		// default float formatting.
		if(gameData.unit == "S"){
			s_text.text = gameData.goal.sGoal.ToString("f2");
			a_text.text = gameData.goal.aGoal.ToString("f2");
			b_text.text = gameData.goal.bGoal.ToString("f2");
			c_text.text = gameData.goal.cGoal.ToString("f2");
			d_text.text = gameData.goal.dGoal.ToString("f2");
			e_text.text = gameData.goal.eGoal.ToString("f2");
		}else{
			s_text.text = gameData.goal.sGoal.ToString();
			a_text.text = gameData.goal.aGoal.ToString();
			b_text.text = gameData.goal.bGoal.ToString();
			c_text.text = gameData.goal.cGoal.ToString();
			d_text.text = gameData.goal.dGoal.ToString();
			e_text.text = gameData.goal.eGoal.ToString();
		}
		s_text.Commit();
		a_text.Commit();
		b_text.Commit();
		c_text.Commit();
		d_text.Commit();
		e_text.Commit();
	}
	
	private void ChangePointerPosition(){
		Vector3 target = new Vector3(pointerObject.transform.position.x,
									pointerObject.transform.position.y,
									pointerObject.transform.position.z);
		// Grades other than s through e, such as "n" or "f" written by the score logic, fall to
		// the default case and leave the pointer where it is.
		switch(gameData.bestGrade){
		case "s":
			target = new Vector3(s_text.transform.position.x,
									pointerObject.transform.position.y,
									pointerObject.transform.position.z);
			break;
		case "a":
			target = new Vector3(a_text.transform.position.x,
									pointerObject.transform.position.y,
									pointerObject.transform.position.z);
			break;
		case "b":
			target = new Vector3(b_text.transform.position.x,
									pointerObject.transform.position.y,
									pointerObject.transform.position.z);
			break;
		case "c":
			target = new Vector3(c_text.transform.position.x,
									pointerObject.transform.position.y,
									pointerObject.transform.position.z);
			break;
		case "d":
			target = new Vector3(d_text.transform.position.x,
									pointerObject.transform.position.y,
									pointerObject.transform.position.z);
			break;
		case "e":
			target = new Vector3(e_text.transform.position.x,
									pointerObject.transform.position.y,
									pointerObject.transform.position.z);
			break;
		default:
			break;
		}
		pointerObject.transform.position = target;
	}
	
	private void ScoreBgAnimation(){
		Hashtable hash = new Hashtable();
		hash.Add("easeType", iTween.EaseType.easeOutBack);
		hash.Add("time", 0.3f);
		hash.Add("NamedValueColor", "_SpecColor");
		hash.Add("delay", 0.0f);
		hash.Add("lookType", "none");
		// iTween calls ShowPointerAnimation by name on this object once the 0.3 second move of 700
		// units left has finished, so the pointer blinks only after the panel is in place.
		hash.Add("oncomplete", "ShowPointerAnimation");
		hash.Add("oncompletetarget", gameObject);
		Vector3 targetPosition = new Vector3(scoreBgObject.transform.position.x - 700f, 
									scoreBgObject.transform.position.y, 
									scoreBgObject.transform.position.z);
		hash.Add("position", targetPosition);
		iTween.MoveTo(scoreBgObject, hash);
	}
	
	private IEnumerator ShowPointerAnimation(){
		// Starting visible and toggling six times, 0.1 seconds apart (off, on, off, on, off, on),
		// leaves the pointer shown when the loop ends.
		pointerObject.renderer.enabled = true;
		int blink = 6;
		while(blink > 0){
			if(pointerObject.renderer.enabled){
				pointerObject.renderer.enabled = false;
			}else{
				pointerObject.renderer.enabled = true;
			}
			blink--;
			yield return new WaitForSeconds(0.1f);
		}
	}

	void OnEnable(){
		playButton.OnClick += myClick;
	}
	
	void OnDisable(){
		playButton.OnClick -= myClick;
	}
	
	void myClick(){
		Debug.Log("clickMyclick");
		// The button sound still plays after LoadLevel because the AudioController object survives
		// scene loads.
		string sceneName = mainController.GetSceneName();
		Application.LoadLevel(sceneName);
		AudioController.Instance.PlayButtonAudio();
	}
	
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Application.platform == RuntimePlatform.Android){
				Application.LoadLevel("TransitionalScene");
			}
		}
	}
}
