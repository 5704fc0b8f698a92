/*
 * Routes presses of three on-screen buttons to the mole game. Red, yellow and blue map to mole
 * indices 0, 1 and 2 of BJYSMainController.BreakMole, and each accepted press also plays the hit
 * sound. That controller's static changeButtonEnable event switches all three buttons on or off
 * together.
 */
using UnityEngine;

public class BJYSButtonController : MonoBehaviour
{
	private SimpleButton redButton;
	private SimpleButton yellowButton;
	private SimpleButton blueButton;
	
	private BJYSMainController mainController;

	public AudioClip hitClip;

	/// <summary>
	/// Unity runs this before OnEnable, so the buttons are found before handlers are attached. They
	/// start disabled until the main controller signals a playing state.
	/// </summary>
	void Awake()
	{
		mainController = GameObject.Find("tk2dCamera").GetComponent("BJYSMainController") as BJYSMainController;
		
		redButton = GameObject.Find("ButtonManager/RedButton").GetComponent("SimpleButton") as SimpleButton;
	 	yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent("SimpleButton") as SimpleButton;
	 	blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent("SimpleButton") as SimpleButton;

	 	redButton.buttonEnabled = false;
	 	yellowButton.buttonEnabled = false;
	 	blueButton.buttonEnabled = false;
	}

	void OnEnable()
	{
		redButton.onDown += RedClick;
	 	yellowButton.onDown += YellowClick;
	 	blueButton.onDown += BlueClick;
	 	BJYSMainController.changeButtonEnable += ChangeEnable;
	}

	void OnDisable()
	{
		redButton.onDown -= RedClick;
	 	yellowButton.onDown -= YellowClick;
	 	blueButton.onDown -= BlueClick;
	 	BJYSMainController.changeButtonEnable -= ChangeEnable;
	}

	private void ChangeEnable(bool isEnable)
	{	
		redButton.buttonEnabled = isEnable;
	 	yellowButton.buttonEnabled = isEnable;
	 	blueButton.buttonEnabled = isEnable;
	}

	//Hit the hammer

	private void RedClick()
	{
		// Presses that arrive while the flag is off are ignored here.
		if(redButton.buttonEnabled == true){
			mainController.BreakMole(0);
			AudioController.Instance.Play(hitClip);
		}
	}

	private void YellowClick()
	{
		if(yellowButton.buttonEnabled == true){
			mainController.BreakMole(1);
			AudioController.Instance.Play(hitClip);
		}
	}

	private void BlueClick()
	{
		if(blueButton.buttonEnabled == true){
			mainController.BreakMole(2);
			AudioController.Instance.Play(hitClip);
		}
	}
}
