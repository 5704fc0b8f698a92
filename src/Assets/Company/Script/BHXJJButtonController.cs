/*
 * Routes presses on the red and blue buttons to LeftMove and rightMove on the BHXJJMainController
 * attached to the tk2dCamera object, and plays wingClip for each accepted press. The main
 * controller's static changeButtonEnable event switches both buttons together, and this component
 * listens to it only while it is enabled.
 */
using UnityEngine;

public class BHXJJButtonController : MonoBehaviour {

	private SimpleButton redButton;
	private SimpleButton blueButton;
	private BHXJJMainController mainController;
	public AudioClip wingClip;
	
	// Use this for initialization
	void Awake () {
		mainController = GameObject.Find("tk2dCamera").GetComponent<BHXJJMainController>();
		redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
		blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
		// Both buttons start disabled, so every press is ignored until changeButtonEnable passes
		// true.
		redButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
	}
	void Start(){
	}
	void OnEnable () {
		redButton.onDown += RedClick;
		blueButton.onDown += BlueClick;
		BHXJJMainController.changeButtonEnable += ChangeEnable;
	}
	
	void OnDisable () {
		redButton.onDown -= RedClick;
		blueButton.onDown -= BlueClick;
		BHXJJMainController.changeButtonEnable -= ChangeEnable;
	}
	
	private void ChangeEnable(bool isEnable){
		redButton.buttonEnabled = isEnable;
		blueButton.buttonEnabled = isEnable;
	}
	
	private void RedClick(){
		if (redButton.buttonEnabled) {
			mainController.LeftMove();
			AudioController.Instance.Play(wingClip);
		}
	}
	private void BlueClick(){
		if (blueButton.buttonEnabled) {
			mainController.rightMove();
			AudioController.Instance.Play(wingClip);
		}
	}
}
