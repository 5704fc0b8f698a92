/*
 * Connects the three colored buttons to SWDZZMainController. One static event switches all three
 * on or off together. A press on an enabled button passes its index (red 0, yellow 1, blue 2) to
 * ClickButton and plays the button sound.
 */
using UnityEngine;

public class SWDZZButtonController : MonoBehaviour {

	private SimpleButton redButton;
	
	private SimpleButton yellowButton;
	
	private SimpleButton blueButton;
	
	private SWDZZMainController mainController;
	
	void Awake()
	{
		mainController = GameObject.Find("tk2dCamera").GetComponent<SWDZZMainController>();
		
		redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
		yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
		blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
		
		redButton.buttonEnabled = false;
		yellowButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
	}
	
	void OnEnable()
	{
		redButton.onDown += RedClick;
		yellowButton.onDown += YellowClick;
		blueButton.onDown += BlueClick;
	
		SWDZZMainController.changeButtonEnable+=ChangeEnable;
	}
	
	void OnDisable()
	{
		redButton.onDown -= RedClick;
		yellowButton.onDown -= YellowClick;
		blueButton.onDown -= BlueClick;
		
		SWDZZMainController.changeButtonEnable-=ChangeEnable;
	}
	/// <summary>
	/// Applies the same state to every button. The controller raises true when a round starts and
	/// false when it stops.
	/// </summary>
	void ChangeEnable(bool isEnable)
	{
		redButton.buttonEnabled = isEnable;
		yellowButton.buttonEnabled = isEnable;
		blueButton.buttonEnabled = isEnable;
	}
	
	void RedClick()
	{
		if(redButton.buttonEnabled)
		{
			// Disabling before forwarding stops a second press of the same button from counting
			// twice in a round. The other buttons stay live until the controller turns them all
			// off.
			redButton.buttonEnabled = false;
			mainController.ClickButton(0);
			AudioController.Instance.PlayButtonAudio();
		}
		
	}
	
	void YellowClick()
	{
		if(yellowButton.buttonEnabled)
		{
			yellowButton.buttonEnabled=false;
			mainController.ClickButton(1);
			AudioController.Instance.PlayButtonAudio();
		}
	}
	void BlueClick()
	{
		if(blueButton.buttonEnabled)
		{
			blueButton.buttonEnabled=false;
			mainController.ClickButton(2);
			AudioController.Instance.PlayButtonAudio();
		}
	}
}
