/*
 * Maps the red, yellow and blue buttons to FireToThief with indexes 0, 1 and 2 on the
 * QBDJHMainController found on the tk2dCamera object, and plays hintClip for each accepted press.
 * All three start disabled and are switched together by the main controller's static
 * changeButtonEnable event. This component listens to that event only while it is enabled, so
 * presses outside a running round do nothing.
 */
using UnityEngine;

public class QBDJHButtonController : MonoBehaviour {

	private SimpleButton redButton;
	private SimpleButton yellowButton;
	private SimpleButton blueButton;
	private QBDJHMainController mainController;
	public AudioClip hintClip;

	// Use this for initialization
	void Awake () {
		mainController = GameObject.Find("tk2dCamera").GetComponent<QBDJHMainController>();
		redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
		yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
		blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
		redButton.buttonEnabled = false;
		yellowButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
	}
	
	void OnEnable () {
		redButton.onDown += RedClick;
		yellowButton.onDown += YellowClick;
		blueButton.onDown += BlueClick;
		QBDJHMainController.changeButtonEnable += ChangeEnable;
	}
	
	void OnDisable () {
		redButton.onDown -= RedClick;
		yellowButton.onDown -= YellowClick;
		blueButton.onDown -= BlueClick;
		QBDJHMainController.changeButtonEnable -= ChangeEnable;
	}
	
	private void ChangeEnable(bool isEnable){
		redButton.buttonEnabled = isEnable;
		yellowButton.buttonEnabled = isEnable;
		blueButton.buttonEnabled = isEnable;
	}
	
	private void RedClick(){
		if (redButton.buttonEnabled) {
			// The index must match the order of ThiefSprite0 to ThiefSprite2 in the main
			// controller, because it is compared with the slot of the visible thief.
			mainController.FireToThief(0);
			AudioController.Instance.Play(hintClip);
		}
	}
	private void YellowClick(){
		if (yellowButton.buttonEnabled) {
			mainController.FireToThief(1);
			AudioController.Instance.Play(hintClip);
		}
	}
	private void BlueClick(){
		if (blueButton.buttonEnabled) {
			mainController.FireToThief(2);
			AudioController.Instance.Play(hintClip);
		}
	}
}
