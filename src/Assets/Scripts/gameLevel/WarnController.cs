/*
 * Runs the warning sequence. On spawn, it disables pause and resume, whistles and slides this
 * object to x 320. After it arrives and one second passes, it plays the fail clip and slides the
 * scene's RefereeSprite to x -640. When that finishes, it destroys itself and loads WarnScene.
 */
using UnityEngine;
using System.Collections;

public class WarnController : MonoBehaviour
{
	public AudioClip whistleClip;
	public AudioClip instantFailClip;

	void Awake()
	{
		GameObject pauseButton = GameObject.Find("PauseButton");
		GameObject resumeButtonObj = GameObject.Find("ResumeButton");
		tk2dUIItem pauseTKui = pauseButton.GetComponent<tk2dUIItem>();
		tk2dUIItem resumeTKui = resumeButtonObj.GetComponent<tk2dUIItem>();

		// Only the tk2dUIItem components are turned off, so the buttons stay visible while their
		// click handling is disabled.
		pauseTKui.enabled = false;
		resumeTKui.enabled = false;
	}

	void Start()
	{
		MoveToCenter();
        if (whistleClip != null) AudioController.Instance.Play(whistleClip);
	}
	
	private void MoveToCenter()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInOutBack);
		ht.Add("time", 0.5f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "DoRefereeMoveOut");
		ht.Add("oncompletetarget", this.gameObject);
		Vector3 targetV3 = new Vector3(320.0f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		ht.Add( "position", targetV3);
		
		iTween.MoveTo(this.gameObject, ht);
	}
	
	private void DoRefereeMoveOut()
	{
		StartCoroutine(RefereeMoveOut());
	}
	
	IEnumerator RefereeMoveOut()
	{
		yield return new WaitForSeconds(1.0f);
		if (instantFailClip != null) AudioController.Instance.Play(instantFailClip);
		GameObject refereeObject = GameObject.Find("RefereeSprite");
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInOutBack);
		ht.Add("time", 0.5f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "DestoryMyself");
		// The callback targets this object even though the tween moves the referee, so
		// DestoryMyself runs here.
		ht.Add("oncompletetarget", this.gameObject);
		Vector3 targetV3 = new Vector3(-640.0f, refereeObject.transform.position.y, refereeObject.transform.position.z);
		ht.Add( "position", targetV3);		
		iTween.MoveTo(refereeObject, ht);
	}
	
	private void DestoryMyself()
	{
		Destroy(this.gameObject);
		Application.LoadLevel("WarnScene");
	}
}
