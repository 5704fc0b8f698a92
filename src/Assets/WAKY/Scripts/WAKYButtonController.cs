/*
 * Drives three on/off switches for the fire game. Each press calls WAKYMainController.TurnOffFire
 * with index 0, 1 or 2, flips that switch's sprite to 09_offButton, disables only that button and
 * plays the click sound. WAKYMainController.changeButtonEnable either turns all three back on,
 * resetting their sprites to 09_onButton, or turns them all off. A pressed button stays disabled
 * until the next enable, so each switch can fire at most once per round.
 */
using UnityEngine;

public class WAKYButtonController : MonoBehaviour
{
	private SimpleButton redButton;
	private SimpleButton yellowButton;
	private SimpleButton blueButton;
	
	//Controller tk2dSprite
	private tk2dSprite[] switchSpriteArray;
	
	private WAKYMainController mainController;
	
	public AudioClip clickClip;

	void Awake()
	{
		mainController = GameObject.Find("tk2dCamera").GetComponent("WAKYMainController") as WAKYMainController;
		
		// Index order matches the button handlers and TurnOffFire: red 0, yellow 1, blue 2.
		switchSpriteArray = new tk2dSprite[3];
		switchSpriteArray[0] = GameObject.Find("ButtonManager/RedButton/RedSprite").GetComponent("tk2dSprite") as tk2dSprite;
		switchSpriteArray[1] = GameObject.Find("ButtonManager/YellowButton/YellowSprite").GetComponent("tk2dSprite") as tk2dSprite;
		switchSpriteArray[2] = GameObject.Find("ButtonManager/BlueButton/BlueSprite").GetComponent("tk2dSprite") as tk2dSprite;
		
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
	 	WAKYMainController.changeButtonEnable += ChangeEnable;
	}

	void OnDisable()
	{
		redButton.onDown -= RedClick;
	 	yellowButton.onDown -= YellowClick;
	 	blueButton.onDown -= BlueClick;
	 	WAKYMainController.changeButtonEnable -= ChangeEnable;
	}

	private void ChangeEnable(bool isEnable)
	{
		// Disabling leaves the sprites as they are, so a pressed switch keeps its off sprite while
		// play is stopped.
		if (isEnable) {
			foreach (tk2dSprite script in switchSpriteArray) {
				script.spriteId = script.GetSpriteIdByName("09_onButton");
			}
		}
		
		redButton.buttonEnabled = isEnable;
	 	yellowButton.buttonEnabled = isEnable;
	 	blueButton.buttonEnabled = isEnable;
	}

	private void RedClick()
	{
		if(redButton.buttonEnabled == true){
			mainController.TurnOffFire(0);
			//Change tk2dSprite
			tk2dSprite script = switchSpriteArray[0];
			script.spriteId = script.GetSpriteIdByName("09_offButton");
			
			// Without this, a second press in the same round would call TurnOffFire again and
			// count the same fire twice toward the three needed.
			redButton.buttonEnabled = false;
			AudioController.Instance.Play(clickClip);
		}
	}

	private void YellowClick()
	{
		if(yellowButton.buttonEnabled == true){
			mainController.TurnOffFire(1);
			
			//Change tk2dSprite
			tk2dSprite script = switchSpriteArray[1];
			script.spriteId = script.GetSpriteIdByName("09_offButton");
			
			yellowButton.buttonEnabled = false;
			AudioController.Instance.Play(clickClip);
		}
	}

	private void BlueClick()
	{
		if(blueButton.buttonEnabled == true){
			mainController.TurnOffFire(2);
			
			//Change tk2dSprite
			tk2dSprite script = switchSpriteArray[2];
			script.spriteId = script.GetSpriteIdByName("09_offButton");
			
			blueButton.buttonEnabled = false;
			AudioController.Instance.Play(clickClip);
		}
	}
}
