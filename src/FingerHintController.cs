/*
 * Plays a finger hint animation and removes it on the first press or hold of the left mouse
 * button. For level 0, 2, 3 or 4 it first calls DestoryFingerHint on that level's controller on
 * the main camera.
 */
using UnityEngine;

public class FingerHintController : MonoBehaviour {
	
	void Start () {
	
	}
	
	public void Play(int fingers){
		// The clip is chosen by count, so Play(2) plays "hint2".
		GetComponent<tk2dSpriteAnimator>().Play("hint"+fingers);
	}
	
	void Update(){
		if(Input.GetMouseButton(0)){
			if(MainController.GetInstance().currentGameLevel == 0){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<QBDJHMainController>().DestoryFingerHint();
			}else if(MainController.GetInstance().currentGameLevel == 2){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BHXJJMainController>().DestoryFingerHint();
			}else if(MainController.GetInstance().currentGameLevel == 3){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<XBCHJMainController>().DestoryFingerHint();
			}else if(MainController.GetInstance().currentGameLevel == 4){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BKDYMQMainController>().DestoryFingerHint();
			}
			Destroy(gameObject);
		}
	}
}
