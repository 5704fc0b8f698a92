/*
 * Keeps one persistent sound-effect player across scenes. The first instance survives scene loads
 * and later copies destroy themselves, and Instance finds or creates it on demand. Play and
 * PlayButtonAudio move it to the main camera before a one-shot play, and its volume comes from the
 * saved sound-effect setting.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	
	private static AudioController instance;
	
	private GameObject cameraTemp;
	
	private AudioSource audioSrc;
	private AudioClip buttonAudioClip;

	private void Awake(){
		Debug.Log("awake+++++++");
		cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		// Duplicates are destroyed and return before Setup, so only the surviving instance loads
		// the click clip and owns an AudioSource.
		if(instance == null || instance == this){
			instance = this;
			DontDestroyOnLoad(this.gameObject);
			
			buttonAudioClip = (AudioClip)Resources.Load("gen_click");
		}else if(instance != this){
			Destroy(this.gameObject);
			return;
		}
		Setup();
	}
	
	public static AudioController Instance{
		get{
			if(instance == null){
				instance = GameObject.FindObjectOfType(typeof(AudioController)) as AudioController;
				if(instance == null){
					instance = new GameObject("AudioController").AddComponent<AudioController>();
				}
			}
			return instance;
		}
	}
	
	private void Setup(){
		if(audioSrc == null){
			audioSrc = gameObject.GetComponent<AudioSource>();
		}
		
		// Volume is read from settings only when the source is created here; after that,
		// CheckSoundEffectState must be called again to apply a changed setting.
		if(audioSrc == null){
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			
			CheckSoundEffectState();
		}
	}
	
	public void Play(AudioClip clip){
		if(camera == null){
            Debug.Log("null");
            cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
        }
        gameObject.transform.position = cameraTemp.transform.position;
        audioSrc.PlayOneShot(clip);
	}
	
	public void Stop(){
		audioSrc.Stop();
	}
	
	public void PlayButtonAudio(){
		if(camera == null){
            Debug.Log("null");
            cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
        }
        gameObject.transform.position = cameraTemp.transform.position;
        audioSrc.PlayOneShot(buttonAudioClip);
	}
	
	public void CheckSoundEffectState(){
		if(PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn){
			audioSrc.volume = 0.8f;
		}else{
			audioSrc.volume = 0.0f;
		}
	}
}
