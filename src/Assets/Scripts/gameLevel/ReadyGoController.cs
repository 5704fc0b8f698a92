/*
 * Plays the ready-go sound and moves this object to x 320 in 0.7 seconds. It then swaps the sprite
 * to go, moves on to x -320 and destroys itself. Each step is chained through iTween's
 * string-named oncomplete callback, so the method names must match those strings.
 */
using UnityEngine;
using System.Collections;

public class ReadyGoController : MonoBehaviour
{
	public AudioClip readyGoClip;
	
	void Start()
	{
		ReadyMoveAnimation();
	}
	
	private void ReadyMoveAnimation()
	{
		AudioController.Instance.Play(readyGoClip);
		
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInOutBack);
		ht.Add("time", 0.7f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "ChangeToGo");
		ht.Add("oncompletetarget", this.gameObject);
		Vector3 targetV3 = new Vector3(320.0f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		ht.Add( "position", targetV3);
		
		iTween.MoveTo(this.gameObject, ht);
	}
	
	private void ChangeToGo()
	{
		tk2dSprite sprite = this.gameObject.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("go");
		GoMoveAnimation();
	}
	
	private void GoMoveAnimation()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInOutBack);
		ht.Add("time", 0.7f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "DestorySelf");
		ht.Add("oncompletetarget", this.gameObject);
		// Only x is driven; y and z are kept from wherever the object is when each move starts.
		Vector3 targetV3 = new Vector3(-320f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		ht.Add( "position", targetV3);
		
		iTween.MoveTo(this.gameObject, ht);
	}

	private void DestorySelf()
	{
		Destroy(this.gameObject);
	}
}
