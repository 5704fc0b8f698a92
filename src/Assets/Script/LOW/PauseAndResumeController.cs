/*
 * Runs the in-game pause and resume buttons. Awake finds both buttons by scene name before
 * OnEnable subscribes to their clicks, so both lookups must succeed first. Pausing sets timeScale
 * to 0, spawns the pause menu prefab and raises isPause; resuming reloads the current scene named
 * by MainController. Start slides the panel in and then pulses both buttons' alpha forever.
 */
using UnityEngine;
using System.Collections;

public class PauseAndResumeController : MonoBehaviour {

	private tk2dUIItem pauseButton;
	private tk2dUIItem resumeButton;
	/// <summary>
	/// While true, the Android Escape key does nothing here; the pause menu's continue handler
	/// clears it.
	/// </summary>
	public bool isPause;

	void Awake () {
		pauseButton=GameObject.Find("PauseButton").GetComponent<tk2dUIItem>();
		resumeButton=GameObject.Find("ResumeButton").GetComponent<tk2dUIItem>();
	}

	void OnEnable() {
		pauseButton.OnClick+=PauseEvent;
		resumeButton.OnClick+=ResumeEvent;
	}

	void OnDisable () {
		pauseButton.OnClick-=PauseEvent;
		resumeButton.OnClick-=ResumeEvent;
	}

	void PauseEvent() {
		isPause=true;
		AudioController.Instance.PlayButtonAudio();
		Time.timeScale=0;
		GameObject pausePrefab=Resources.Load("PausePrefab") as GameObject;
		Instantiate(pausePrefab,pausePrefab.transform.position,Quaternion.identity);
	}
	void ResumeEvent() {
		AudioController.Instance.PlayButtonAudio();
		string str = MainController.GetInstance().GetSceneName();
		Application.LoadLevel (str);
	}


	void Start () {
		StartCoroutine (ShowMySelf());
	}

	IEnumerator ShowMySelf(){
		// WaitForSeconds runs on scaled time, so a pause within the first 1.5 s holds the slide-in
		// until time resumes.
		yield return new WaitForSeconds(1.5f);
		Vector3 movePosition = new Vector3 (gameObject.transform.position.x - 120f, gameObject.transform.position.y, gameObject.transform.position.z);
		iTween.MoveTo (gameObject, movePosition, 1f);
		StartCoroutine (alphaChange ());
	}

	IEnumerator alphaChange() {
		tk2dSlicedSprite resumeSprite = resumeButton.transform.GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ();
		tk2dSlicedSprite pauseSprite = pauseButton.transform.GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ();
		float time = 2f;
		bool alphaToClear = false;
		yield return new WaitForSeconds(1f);
		float beginTime=Time.time;
		// Start and end colours keep each sprite's current RGB and only swap alpha between 1 and
		// 0.3.
		Color resumeSpriteStartColor = new Color (resumeSprite.color.r, resumeSprite.color.g, resumeSprite.color.b, 1);
		Color resumeSpriteLastColor = new Color (resumeSprite.color.r, resumeSprite.color.g, resumeSprite.color.b, 0.3f);

		Color pauseSpriteStartColor = new Color (pauseSprite.color.r, pauseSprite.color.g, pauseSprite.color.b, 1);
		Color pauseSpriteLastColor = new Color (pauseSprite.color.r, pauseSprite.color.g, pauseSprite.color.b, 0.3f);
		
		int i=0;
		while(true){
			yield return 1;
			// Time.time stops while timeScale is 0, so the pulse freezes during a pause. Example:
			// 1 s into a 2 s leg smoothval is 0.5, giving alpha 0.65; after 2 s the leg restarts
			// in the other direction.
			float yTime = Time.time - beginTime;
			if (yTime> time) {
				beginTime=Time.time;
				alphaToClear=!alphaToClear;
			} else {
				float smoothval = yTime/time;
				if(!alphaToClear){
					resumeSprite.color=Color.Lerp(resumeSpriteStartColor,resumeSpriteLastColor,smoothval);
					pauseSprite.color=Color.Lerp(pauseSpriteStartColor,pauseSpriteLastColor,smoothval);
				} else {
					resumeSprite.color=Color.Lerp(resumeSpriteLastColor,resumeSpriteStartColor,smoothval);
					pauseSprite.color=Color.Lerp(pauseSpriteLastColor,pauseSpriteStartColor,smoothval);
				}
			}
			i++;

		}
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android && !isPause) {
			PauseEvent ();
		}
	}
}
