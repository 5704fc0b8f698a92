/*
 * Drives the pause menu that the pause button spawns. Awake caches the five buttons and the
 * sprites on the first children of the music and sound buttons, then sets those icons from the
 * stored audio states; OnEnable, which Unity runs after Awake, subscribes the handlers. Continue
 * sets timeScale back to 1, clears isPause on the pause-and-resume panel and destroys this menu.
 * List and again load other scenes and put timeScale back to 1. Sound and music flip the stored
 * setting and redraw their icon.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {

	private tk2dUIItem continueButton;
	private tk2dUIItem listButton;
	private tk2dUIItem soundButton;
	private tk2dUIItem musicButton;
	private tk2dUIItem againButton;
	private tk2dSlicedSprite musicSprite;
	private tk2dSlicedSprite soundSprite;

	void Awake () {
		continueButton=GameObject.Find("ContinueButton").GetComponent<tk2dUIItem>();
		listButton=GameObject.Find("ListButton").GetComponent<tk2dUIItem>();
		soundButton=GameObject.Find("SoundButton").GetComponent<tk2dUIItem>();
		againButton=GameObject.Find("AgainButton").GetComponent<tk2dUIItem>();
		musicButton=GameObject.Find("MusicButton").GetComponent<tk2dUIItem>();
		musicSprite=musicButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
		soundSprite=soundButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite> ();
		ShowBGMusicButton ();
		ShowSoundEffectButton ();
	}

	void OnEnable () {
		continueButton.OnClick+=ContinueEvent;
		listButton.OnClick+=ListEvent;
		soundButton.OnClick+=SoundEvent;
		againButton.OnClick+=AgainEvent;
		musicButton.OnClick+=MusicEvent;
	}

	void OnDisable () {
		continueButton.OnClick-=ContinueEvent;
		listButton.OnClick-=ListEvent;
		soundButton.OnClick-=SoundEvent;
		againButton.OnClick-=AgainEvent;
		musicButton.OnClick-=MusicEvent;
	}

	void ContinueEvent () {
		AudioController.Instance.PlayButtonAudio();
		Time.timeScale=1;
		// Instantiate names a spawned panel with a (Clone) suffix, so this lookup finds only a
		// panel created from a prefab; clearing isPause lets Escape pause again.
		GameObject.Find ("PauseAndResume(Clone)").GetComponent<PauseAndResumeController>().isPause=false;
		Destroy (gameObject);
		Debug.Log ("ContinueEvent");
	}

	void ListEvent () {
		AudioController.Instance.PlayButtonAudio();
		// timeScale is global and is not reset by a scene load, so it is set back to 1 before
		// leaving.
		Time.timeScale=1;
		Application.LoadLevel ("TransitionalScene");
		Debug.Log ("ListEvent");

	}

	void SoundEvent () {
		AudioController.Instance.PlayButtonAudio();
		PlayerPrefsController.Instance.ChangeSoundEffectState ();
		ShowSoundEffectButton ();
	}

	void MusicEvent () {
		AudioController.Instance.PlayButtonAudio();
		PlayerPrefsController.Instance.ChangeBgMusicState ();
		ShowBGMusicButton ();
	}

	void AgainEvent () {
		AudioController.Instance.PlayButtonAudio();
		string str=MainController.GetInstance().GetSceneName();
		Application.LoadLevel(str);
		Time.timeScale=1;
		Debug.Log ("AgainEvent");
	}

	private void ShowBGMusicButton(){
		// A turnOn state picks the On sprite and any other state picks the Off one.
		if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn) {
			musicSprite.spriteId=musicSprite.GetSpriteIdByName("button_musicOn");
		}else{
			musicSprite.spriteId=musicSprite.GetSpriteIdByName("button_musicOff");
		}
	}

	private void ShowSoundEffectButton(){
		
		if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn) {
			soundSprite.spriteId=soundSprite.GetSpriteIdByName("button_soundOn");
		}else{
			soundSprite.spriteId=soundSprite.GetSpriteIdByName("button_soundOff");
		}
	}
}
