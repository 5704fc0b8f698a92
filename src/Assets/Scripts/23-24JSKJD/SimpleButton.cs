/*
 * A pressable button. MouseDown, called by ButtonManager, fires onDown to any subscribers and
 * plays a quick shrink-and-restore press animation. When buttonEnabled is false, it does nothing.
 */
using UnityEngine;
using System.Collections;

public class SimpleButton : MonoBehaviour {

	public delegate void OnDown();
	public event OnDown onDown;

	public bool buttonEnabled = true;
	// Use this for initialization
	void Start () {
        Debug.Log("kai shi la ");
	}
	
	public void MouseDown () {
		if (!buttonEnabled) {
			return;
		}
		
		if (onDown!=null){
			onDown();
		}
		
		ChangeButtonScaleToSmall();
	}
	
	void ChangeButtonScaleToSmall(){
        // Stopping running tweens first lets a rapid second press restart the animation from the
        // current scale instead of stacking tweens.
        iTween.Stop(this.gameObject);
		Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("NamedValueColor", "_SpecColor");
        args.Add("time", 0.05f); //time zoom time
        args.Add("delay", 0);
        args.Add("lookType", "none");
        // Shrinks to 0.95 in 0.05 seconds, then iTween calls ChangeButtonScaleToBig on this
        // object, which grows it back to 1.
        args.Add("oncomplete", "ChangeButtonScaleToBig");
        args.Add("oncompletetarget", gameObject);
        Vector3 scale = new Vector3(0.95f, 0.95f, 0.95f);
		
        args.Add("scale", scale);
        iTween.ScaleTo(gameObject, args);
	}
	
	void ChangeButtonScaleToBig() {
        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("NamedValueColor", "_SpecColor");
        args.Add("time", 0.05f); //time zoom time
        args.Add("delay", 0);
        args.Add("lookType", "none");
        Vector3 scale = new Vector3(1, 1, 1);
		
        args.Add("scale", scale);
        iTween.ScaleTo(gameObject, args);
	}
}
