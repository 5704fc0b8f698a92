/*
 * Drives three answer buttons for ZHWZJMMainController. While enabled, each button reports its
 * index (red 0, yellow 1, blue 2) to ClickButton and plays the button sound. Two static events
 * from the main controller steer them. changeButtonEnable shows or hides the icon sprites and
 * toggles input together. changeButtonGraph swaps the icons between the cause set and the result
 * set. The icon order matches the main controller's cause and result arrays, so each button's
 * index names the image it shows.
 */
using UnityEngine;

public class ZHWZJMButtonContorller : MonoBehaviour {
	private SimpleButton redButton;
	private SimpleButton yellowButton;
	private SimpleButton blueButton;

	/// <summary>
	/// These are the icon sprites that are children of each button, found by hierarchy path.
	/// </summary>
	private tk2dSprite redSprite;
	private tk2dSprite blueSprite;
	private tk2dSprite yellowSprite;

	private ZHWZJMMainController mainController;
	
	void Awake () {
		mainController = GameObject.Find("tk2dCamera").GetComponent<ZHWZJMMainController>();
		redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
		yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
		blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
		redSprite = GameObject.Find("ButtonManager/RedButton/RedSprite").GetComponent<tk2dSprite>();
		yellowSprite = GameObject.Find("ButtonManager/YellowButton/YellowSprite").GetComponent<tk2dSprite>();
		blueSprite = GameObject.Find("ButtonManager/BlueButton/BlueSprite").GetComponent<tk2dSprite>();
		// Input stays off until the main controller raises changeButtonEnable(true).
		redButton.buttonEnabled = false;
		yellowButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
		
	}
	
	void OnEnable () {
		redButton.onDown += new SimpleButton.OnDown(RedClick);
		yellowButton.onDown += new SimpleButton.OnDown(YellowClick);
		blueButton.onDown += new SimpleButton.OnDown(BlueClick);
		// The static events are added here and removed in OnDisable, so a disabled instance is not
		// called.
		ZHWZJMMainController.changeButtonEnable += new ZHWZJMMainController.ChangeButtonEnable(ChangeEnable);
		ZHWZJMMainController.changeButtonGraph += new ZHWZJMMainController.ChangeButtonGraph(ChangeGraph);
	}
	
	void OnDisable () {
		redButton.onDown -= new SimpleButton.OnDown(RedClick);
		yellowButton.onDown -= new SimpleButton.OnDown(YellowClick);
		blueButton.onDown -= new SimpleButton.OnDown(BlueClick);
		ZHWZJMMainController.changeButtonEnable -= new ZHWZJMMainController.ChangeButtonEnable(ChangeEnable);
		ZHWZJMMainController.changeButtonGraph -= new ZHWZJMMainController.ChangeButtonGraph(ChangeGraph);
	}
	
	/// <summary>
	/// Icons are hidden whenever input is disabled, so the player sees no choices between rounds.
	/// </summary>
	private void ChangeEnable (bool isEnable) {
		if(isEnable) {
			redSprite.renderer.enabled = true;
			yellowSprite.renderer.enabled = true;
			blueSprite.renderer.enabled = true;
		} else {
			redSprite.renderer.enabled = false;
			yellowSprite.renderer.enabled = false;
			blueSprite.renderer.enabled = false;
		}
		redButton.buttonEnabled = isEnable;
		yellowButton.buttonEnabled = isEnable;
		blueButton.buttonEnabled = isEnable;
	}

	//0为因的图形，1为果的图形
	//按钮上的图片
	private void ChangeGraph (int index) {
		// 0 shows the cause images and 1 shows the result images, in the same order as the main
		// controller's arrays. Any other value leaves the icons unchanged.
		switch(index) {
		case 0:
			redSprite.spriteId = redSprite.GetSpriteIdByName ("11_square");
			yellowSprite.spriteId = yellowSprite.GetSpriteIdByName ("11_circle");
			blueSprite.spriteId = blueSprite.GetSpriteIdByName ("11_triangle");
			break;
		case 1:
			redSprite.spriteId = redSprite.GetSpriteIdByName ("11_house");
			yellowSprite.spriteId = yellowSprite.GetSpriteIdByName ("11_ice");
			blueSprite.spriteId = blueSprite.GetSpriteIdByName ("11_copper");
			break;
		default:
			break;
		}
	
	}
	
	private void RedClick () {
		if(redButton.buttonEnabled) {
			// A press on a disabled button neither reports an answer nor plays a sound.
			mainController.ClickButton(0);
			AudioController.Instance.PlayButtonAudio();
		}
	}

	private void YellowClick () {
		if(yellowButton.buttonEnabled) {
			mainController.ClickButton(1);
			AudioController.Instance.PlayButtonAudio();
		}
	}

	private void BlueClick () {
		if(blueButton.buttonEnabled) {
			mainController.ClickButton(2);
			AudioController.Instance.PlayButtonAudio();
		}
	}
}
