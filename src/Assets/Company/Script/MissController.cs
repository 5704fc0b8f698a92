/*
 * Shows a popup that rises 100 units over one second while fading out, then destroys itself. Start
 * runs both at once: an iTween move whose completion calls GameOver on this same object, and a
 * coroutine that lerps the tk2dSprite alpha from 1 to 0 over 0.8 s.
 */
using UnityEngine;
using System.Collections;

public class MissController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		MoveUp();
		StartCoroutine(Hide());
	}

	private void MoveUp(){
		Hashtable h0 = new Hashtable();
		h0.Add ("easeType",iTween.EaseType.linear);//ease Type
		h0.Add ("NamedValueColor","_SpecColor");
		h0.Add ("time",1f);
		h0.Add ("delay",0);
		h0.Add ("lookType","none");
		h0.Add ("oncomplete", "GameOver");
		h0.Add ("oncompletetarget", gameObject);
		Vector3 p0 = new Vector3 (gameObject.transform.position.x,gameObject.transform.position.y + 100,gameObject.transform.position.z);//Move Position
		h0.Add ("position",p0);
		iTween.MoveTo(gameObject,h0);
	}
	
	private void GameOver(){
		Destroy(gameObject);
	}
	
	private IEnumerator Hide(){
		float alpha = 0f;
		float time = 0.8f;
		float beginTime = Time.time;
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		Color startColor0 = new Color(sprite.color.r,sprite.color.g,sprite.color.b,1f);
		Color lastColor0 = new Color(sprite.color.r,sprite.color.g,sprite.color.b,alpha);
		int i = 0;
		while(true)
		{
			yield return 1;
			float yTime = Time.time - beginTime;
			if(yTime > time)
			{
				break;
			}
			// This is the elapsed fraction of the fade. For example, 0.4 s in gives 0.5, so alpha
			// is 0.5 and the sprite's RGB stays unchanged.
			float smoothval = yTime / time;
			sprite.color = Color.Lerp(startColor0,lastColor0,smoothval);
			i++;
		}
	}
}
