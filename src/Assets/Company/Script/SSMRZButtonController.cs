/*
 * Shows three candidate numbers on the red, yellow and blue buttons and sends the one pressed to
 * SSMRZMainController.CheckWinOrLose. The main controller's static changeText event fills and
 * reveals the labels and enables the buttons. The hideText event, which Start also calls, hides
 * the labels and disables the buttons. This component listens to both events only while it is
 * enabled.
 */
using UnityEngine;

public class SSMRZButtonController : MonoBehaviour {

	private SimpleButton redButton;
	private SimpleButton yellowButton;
	private SimpleButton blueButton;
	private tk2dTextMesh redText;
	private tk2dTextMesh yellowText;
	private tk2dTextMesh blueText;
	private SSMRZMainController mainController;

	// Use this for initialization
	void Awake () {
		mainController = GameObject.Find("tk2dCamera").GetComponent<SSMRZMainController>();
		redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
		yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
		blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
		redText = GameObject.Find("ButtonManager/RedButton/RedText").GetComponent<tk2dTextMesh>();
		yellowText = GameObject.Find("ButtonManager/YellowButton/YellowText").GetComponent<tk2dTextMesh>();
		blueText = GameObject.Find("ButtonManager/BlueButton/BlueText").GetComponent<tk2dTextMesh>();
	}
	void Start(){
		HideText();
	}
	void OnEnable () {
		redButton.onDown += RedClick;
		yellowButton.onDown += YellowClick;
		blueButton.onDown += BlueClick; 
		SSMRZMainController.changeText += ChangeTextValue;
		SSMRZMainController.hideText += HideText;
	}
	
	void OnDisable () {
		redButton.onDown -= RedClick;
		yellowButton.onDown -= YellowClick;
		blueButton.onDown -= BlueClick;
		SSMRZMainController.changeText -= ChangeTextValue;
		SSMRZMainController.hideText -= HideText;
	}
	
	private void RedClick(){
		if (redButton.buttonEnabled) {
			// All three buttons are disabled before answering, so a second press in the same round
			// is ignored.
			redButton.buttonEnabled = false;
			yellowButton.buttonEnabled = false;
			blueButton.buttonEnabled = false;
			// The label text is parsed back into the number that ChangeTextValue wrote.
			mainController.CheckWinOrLose(int.Parse(redText.text));
			AudioController.Instance.PlayButtonAudio();
		}
	}
	private void YellowClick(){
		if (yellowButton.buttonEnabled) {
			redButton.buttonEnabled = false;
			yellowButton.buttonEnabled = false;
			blueButton.buttonEnabled = false;
			mainController.CheckWinOrLose(int.Parse(yellowText.text));
			AudioController.Instance.PlayButtonAudio();
		}
	}
	private void BlueClick(){
		if (blueButton.buttonEnabled) {
			redButton.buttonEnabled = false;
			yellowButton.buttonEnabled = false;
			blueButton.buttonEnabled = false;
			mainController.CheckWinOrLose(int.Parse(blueText.text));
			AudioController.Instance.PlayButtonAudio();
		}
	}
	
	private void ChangeTextValue(int number){
		// This picks which button gets the correct number, and the other two show one less and one
		// more. For example, number 4 with randomValue 2 gives red 5, yellow 3 and blue 4.
		int randomValue = Random.Range(0,3);
		switch (randomValue){
			case 0:
				redText.text = number.ToString();
				yellowText.text = (number - 1).ToString();
				blueText.text = (number + 1).ToString();
				break;
			case 1:
				redText.text = (number - 1).ToString();
				yellowText.text = number.ToString();
				blueText.text = (number + 1).ToString();
				break;
			case 2:
				redText.text = (number + 1).ToString();
				yellowText.text = (number - 1).ToString();
				blueText.text = number.ToString();
				break;
		}
		// Commit is called after the text changes so the meshes show the new values before the
		// labels become visible.
		redText.Commit();
		yellowText.Commit();
		blueText.Commit();
		redText.renderer.enabled = true;
		yellowText.renderer.enabled = true;
		blueText.renderer.enabled = true;
		// The buttons accept presses only once the new numbers are on screen.
		redButton.buttonEnabled = true;
		yellowButton.buttonEnabled = true;
		blueButton.buttonEnabled = true;
	}
	
	private void HideText(){
		redText.renderer.enabled = false;
		yellowText.renderer.enabled = false;
		blueText.renderer.enabled = false;
		redButton.buttonEnabled = false;
		yellowButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
	}
}
