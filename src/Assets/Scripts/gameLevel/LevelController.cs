/*
 * Shows the grade caption for one result. InitLevelSprite sets the sprite by grade name and plays
 * that grade's clip if one is assigned. In normal mode, a per-grade iTween animation follows; its
 * string-named completion callback leads to ZoomOut and then DestoryMySelf, with okay passing
 * through OkayOutLevelObject first. In fast mode, the animation is skipped and the object is
 * destroyed after 0.3 seconds. The sprite is a scene object found by name, while the rotation and
 * the final zoom act on this object.
 */
using UnityEngine;
using System.Collections;

public class LevelController : MonoBehaviour
{

	private GameObject levelObject;
	private tk2dSprite levelSprite;
	
	public AudioClip perfectClip;
	public AudioClip greatClip;
	public AudioClip goodClip;
	public AudioClip okayClip;
	
	void Awake()
	{
		// Found by scene name in Awake, which runs during Instantiate, so it is already set when
		// CaptionController calls InitLevelSprite.
		levelObject = GameObject.Find("LevelSprite");
		levelSprite = levelObject.GetComponent<tk2dSprite>();
	}
	
	public void InitLevelSprite(GameLevel gameLevel, bool isFast)
	{
		if (!isFast)
		{
			switch(gameLevel)
			{
			case GameLevel.perfect:
				levelSprite.spriteId = levelSprite.GetSpriteIdByName("perfect");
				PerfectAnimation();
				if (perfectClip != null)AudioController.Instance.Play(perfectClip);
				break;
			case GameLevel.great:
				levelSprite.spriteId = levelSprite.GetSpriteIdByName("great");
				GreatAnimation();
				if (greatClip != null)AudioController.Instance.Play(greatClip);
				break;
			case GameLevel.good:
				levelSprite.spriteId = levelSprite.GetSpriteIdByName("good");
				GoodAnimation();
				if (goodClip != null)AudioController.Instance.Play(goodClip);
				break;
			case GameLevel.okay:
				levelSprite.spriteId = levelSprite.GetSpriteIdByName("okay");
				OkayAnimation();
				if (okayClip != null)AudioController.Instance.Play(okayClip);
				break;
			// Other grade values start no animation and no destroy here.
			default:
				break;
			}
		}
		else
		{	
			switch(gameLevel)
			{
			case GameLevel.perfect:
				levelSprite.spriteId = levelSprite.GetSpriteIdByName("perfect");
				if (perfectClip != null)AudioController.Instance.Play(perfectClip);
				break;
			case GameLevel.great:
				levelSprite.spriteId = levelSprite.GetSpriteIdByName("great");
				if (greatClip != null)AudioController.Instance.Play(greatClip);
				break;
			case GameLevel.good:
				levelSprite.spriteId = levelSprite.GetSpriteIdByName("good");
				if (goodClip != null)AudioController.Instance.Play(goodClip);
				break;
			case GameLevel.okay:
				levelSprite.spriteId = levelSprite.GetSpriteIdByName("okay");
				if (okayClip != null)AudioController.Instance.Play(okayClip);
				break;
			default:
				break;
			}
			
			// Fast mode still sets the sprite and plays the clip, but removes the object after 0.3
			// seconds of scaled time instead of animating.
			StartCoroutine(InstantlyDestory());
		}
	}
	
	IEnumerator InstantlyDestory()
	{
		yield return new WaitForSeconds(0.3f);
		DestoryMySelf();
	}
	
	//左右移动
	private void GoodAnimation()
	{
		float PositionX = levelObject.transform.position.x;
		// Jumps 640 units right, then eases back to the saved x over 0.5 seconds with an
		// overshoot.
		levelObject.transform.position = new Vector3(levelObject.transform.position.x + 640.0f, 
		                                        levelObject.transform.position.y,
		                                        levelObject.transform.position.z);
		
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInOutBack);
		ht.Add("time", 0.5f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		// Callback names are looked up on this GameObject as strings, so renaming these methods
		// breaks the chain.
		ht.Add("oncomplete", "ZoomOut");
		ht.Add("oncompletetarget", this.gameObject);
		Vector3 targetV3 = new Vector3(PositionX,
		                               levelObject.transform.position.y,
		                               levelObject.transform.position.z);
		ht.Add( "position", targetV3);
		
		iTween.MoveTo(levelObject, ht);
		return;
	}
	
	private void PerfectAnimation()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", 0.3f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "ZoomOut");
		ht.Add("oncompletetarget", this.gameObject);
		// Grows to 1.5 times the current scale over 0.3 seconds; for example, a scale of 1 goes to
		// 1.5.
		Vector3 targetV3 = new Vector3(levelObject.transform.localScale.x * 1.5f,
		                               levelObject.transform.localScale.y * 1.5f,
		                               levelObject.transform.localScale.z);
		ht.Add( "scale", targetV3);
		
		iTween.ScaleTo(levelObject, ht);
		return;
	}
	
	//翻滚
	private void GreatAnimation()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInOutQuart);
		ht.Add("time", 0.5f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "ZoomOut");
		ht.Add("oncompletetarget", this.gameObject);
		// Adds three full turns (1080 degrees) on z to this object, not to levelObject, over 0.5
		// seconds.
		Vector3 targetV3 = new Vector3(this.gameObject.transform.eulerAngles.x,
		                               this.gameObject.transform.eulerAngles.y,
		                               this.gameObject.transform.eulerAngles.z + 1080);
		ht.Add( "rotation", targetV3);
		
		iTween.RotateTo(this.gameObject, ht);
		return;
	}
	
	private void OkayAnimation()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", 0.1f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "OkayOutLevelObject");
		ht.Add("oncompletetarget", this.gameObject);
		// A quick pulse: scale rises to 1.2 times in 0.1 seconds, then OkayOutLevelObject shrinks
		// it to 0.8 of that, so 1 goes to 1.2 and then 0.96.
		Vector3 targetV3 = new Vector3(levelObject.transform.localScale.x * 1.2f,
		                               levelObject.transform.localScale.y * 1.2f,
		                               levelObject.transform.localScale.z);
		ht.Add( "scale", targetV3);
		
		iTween.ScaleTo(levelObject, ht);
		return;
	}
	
	private void OkayOutLevelObject()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("time", 0.1f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "ZoomOut");
		ht.Add("oncompletetarget", this.gameObject);
		Vector3 targetV3 = new Vector3(levelObject.transform.localScale.x * 0.8f,
		                               levelObject.transform.localScale.y * 0.8f,
		                               levelObject.transform.localScale.z);
		ht.Add( "scale", targetV3);
		
		iTween.ScaleTo(levelObject, ht);
		return;
	}

	private void ZoomOut()
	{
		Hashtable ht = new Hashtable();
		ht.Add("easeType", iTween.EaseType.easeInQuint);
		ht.Add("time", 0.5f);
		ht.Add("NamedValueColor", "_SpecColor");
		ht.Add("delay", 0f);
		ht.Add("lookType", "none");
		ht.Add("oncomplete", "DestoryMySelf");
		ht.Add("oncompletetarget", this.gameObject);
		// Shrinks this whole object to zero over 0.5 seconds before it is destroyed; every
		// animated grade ends here.
		Vector3 targetV3 = new Vector3(0,0,0);
		ht.Add( "scale", targetV3);
		
		iTween.ScaleTo(this.gameObject, ht);
		
		return;
	}
	
	private void DestoryMySelf()
	{
		Destroy(this.gameObject);
	}
}
