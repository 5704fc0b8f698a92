/*
 * Keeps one persistent, looping background-music player across scenes, using the same
 * survive-or-destroy singleton pattern as the sound-effect player. The volume field remembers the
 * last level set by ChangePosition or ChangePositionAndLoud, so CheckBGMusciState can restore it
 * when music is switched back on.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour {
	
	private static BackgroundMusicController instance;
	
	private AudioSource audioSrc;
	
	private float volume;
	
	private void Awake(){
		Debug.Log("awake+++++++");
		if(instance == null || instance == this){
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}else if(instance != this){
			Destroy(this.gameObject);
			return;
		}
		Setup();
	}
	
	public static BackgroundMusicController Instance{
		get{
			if(instance == null){
				instance = GameObject.FindObjectOfType(typeof(BackgroundMusicController)) as BackgroundMusicController;
				if(instance == null){
					instance = new GameObject("BackgroundMusicController").AddComponent<BackgroundMusicController>();
				}
			}
			return instance;
		}
	}
	
	private void Setup(){
		if(audioSrc == null){
			audioSrc = gameObject.GetComponent<AudioSource>();
		}
		
		if(audioSrc == null){
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			audioSrc.loop = true;
			
			CheckBGMusciState();
		}
	}
	
	/// <summary>
	/// Does nothing while the object's audio is already playing, so calling Play again from each
	/// scene keeps the current track running instead of restarting it.
	/// </summary>
	public void Play(AudioClip clip){
		if(!audio.isPlaying){
			audioSrc.clip = clip;
			audioSrc.Play();
		}
	}
	
	public void ChangePosition(){
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position = mainCamera.transform.position;
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn){
			audioSrc.volume = 0.3f;
			volume = audioSrc.volume;
		}
	}
	
	public void ChangePositionAndLoud(){
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position = mainCamera.transform.position;
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn){
			audioSrc.volume = 0.8f;
			volume = audioSrc.volume;
		}
	}
	
	public void CheckBGMusciState(){
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn){
			// Zero means no level has been remembered yet, so the default 0.8 is used; after
			// ChangePosition, turning music off and on again restores 0.3.
			if(volume == 0.0f){
				audioSrc.volume = 0.8f;
			}else{
				audioSrc.volume = volume;
			}
		}else{
			audioSrc.volume = 0.0f;
		}
	}
}
