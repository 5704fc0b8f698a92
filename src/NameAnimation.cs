/*
 * Runs the level title sequence. Awake fills in the level number and three title lines from the
 * current level's data and plays the opening sound, clicks speed the sequence up, and
 * JumpToIntroduceScene resets the speed before loading the introduction scene.
 */
using UnityEngine;

public class NameAnimation : MonoBehaviour {
	
	public AudioClip dropStart;
	public AudioClip dropTitle01;
	public AudioClip dropTitle02;
	public AudioClip dropTitle03;
	
	public tk2dTextMesh currentText;
	public tk2dTextMesh firstText;
	public tk2dTextMesh secondText;
	public tk2dTextMesh thirdText;
	
	private MainController mainController;
	
	void Awake (){
		BackgroundMusicController.Instance.ChangePosition();
		AudioController.Instance.Play(dropStart);
		mainController = MainController.GetInstance();
		GameData gameData = mainController.gamedata[mainController.currentGameLevel];
		// The shown number is one-based, so index 2 displays "3".
		int level = mainController.currentGameLevel + 1;
		currentText.text = level.ToString();
		currentText.Commit();
		firstText.text = gameData.firstText;
		firstText.Commit();
		secondText.text = gameData.secondText;
		secondText.Commit();
		thirdText.text = gameData.thirdText;
		thirdText.Commit();
	}
	
	public void PlayDropTitle01(){
		AudioController.Instance.Play(dropTitle01);
	}
	
	public void PlayDropTitle02(){
		AudioController.Instance.Play(dropTitle02);
	}
	
	public void PlayDropTitle03(){
		AudioController.Instance.Play(dropTitle03);
	}
	
	void Update(){
		// Each click raises timeScale by one while it is below 3, so it goes 1, 2, 3 and stops.
		// Both exits reset it to 1 because timeScale carries over into the next scene.
		if(Input.GetMouseButtonDown(0) && Time.timeScale < 3f){
			Time.timeScale ++;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Application.platform == RuntimePlatform.Android){
				Time.timeScale = 1f;
				Application.LoadLevel("TransitionalScene");
			}
		}
	}
	
	public void JumpToIntroduceScene(){
		Time.timeScale = 1f;
		Application.LoadLevel("GameIntroduceScene");
	}
}
