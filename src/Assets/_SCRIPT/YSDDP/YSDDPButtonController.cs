/*
 * Connects the red and blue buttons to YSDDPMainController. Red reports answer 0 and blue reports
 * answer 1 to CheckWinOrLose. The main controller's static changeButtonEnable event switches both
 * buttons together. The buttons start disabled in Awake, and the handlers are added in OnEnable
 * and removed in OnDisable, so the static event does not hold this instance after it is disabled.
 */
using UnityEngine;

public class YSDDPButtonController : MonoBehaviour {
	private SimpleButton redButton;
	private SimpleButton blueButton;
	
	private YSDDPMainController mainController;

	void Awake () {
		mainController = GameObject.Find("tk2dCamera").GetComponent<YSDDPMainController>();
		redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
		blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
		redButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
	}
	
	void OnEnable () {
		redButton.onDown += new SimpleButton.OnDown(RedClick);
		blueButton.onDown += new SimpleButton.OnDown(BlueClick);
		YSDDPMainController.changeButtonEnable += new YSDDPMainController.ChangeButtonEnable(ChangeEnable);

	}
	
	void OnDisable () {
		// Removing a newly built delegate works because delegate equality compares the target and
		// the method.
		redButton.onDown -= new SimpleButton.OnDown(RedClick);
		blueButton.onDown -= new SimpleButton.OnDown(BlueClick);
		YSDDPMainController.changeButtonEnable -= new YSDDPMainController.ChangeButtonEnable(ChangeEnable);
	}
	
	private void ChangeEnable (bool isEnable)
	{	
		redButton.buttonEnabled = isEnable;
		blueButton.buttonEnabled = isEnable;
	}

	//红色按钮
	private void RedClick () {
		// Presses made while the button is disabled are ignored.
		if(redButton.buttonEnabled)
		mainController.CheckWinOrLose(0);
	}

	//蓝色按钮
	private void BlueClick () {
		if(blueButton.buttonEnabled)
		mainController.CheckWinOrLose(1);
	}
}
