/*
 * Connects three on-screen buttons to BKDYMQMainController. Each press on a button that is enabled
 * calls createBadmintion with 0, 1 or 2 and plays the press sound. The main controller's static
 * changeButtonEnable event switches all three buttons on or off together.
 */
using UnityEngine;

public class BKDYMQButtonController : MonoBehaviour {
	
    private SimpleButton	redButton;
    private SimpleButton	yellowButton;
    private SimpleButton	blueButton;
    private BKDYMQMainController mainController;
	public AudioClip downCilp;
	
	/// <summary>
	/// Awake runs before OnEnable, so the button references already exist when OnEnable attaches
	/// handlers to them. All three buttons start disabled until the main controller raises its
	/// enable event.
	/// </summary>
	private void Awake(){
        mainController = (BKDYMQMainController)GameObject.Find("tk2dCamera").GetComponent("BKDYMQMainController");
        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
		
		redButton.buttonEnabled = false;
		yellowButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
	}
	
	private void OnEnable () {
        redButton.onDown += new SimpleButton.OnDown(RedClick);
        yellowButton.onDown  += new SimpleButton.OnDown(YellowClick);
        blueButton.onDown  += new SimpleButton.OnDown(BlueClick);
		BKDYMQMainController.changeButtonEnable += ChangeEnable;
	}
	
	/// <summary>
	/// Subtracting a new delegate for the same method removes the one added in OnEnable, because
	/// delegates compare by target and method. Without this, the static event would keep calling
	/// into a disabled component.
	/// </summary>
	private void OnDisable () {
        redButton.onDown -= new SimpleButton.OnDown(RedClick);
        yellowButton.onDown -= new SimpleButton.OnDown(YellowClick);
        blueButton.onDown -= new SimpleButton.OnDown(BlueClick);
		BKDYMQMainController.changeButtonEnable -= ChangeEnable;
	}
	
	private void ChangeEnable(bool isEnable) {
		redButton.buttonEnabled = isEnable;
		yellowButton.buttonEnabled = isEnable;
		blueButton.buttonEnabled = isEnable;
	}
	
    void RedClick()
    {
		// Only this enabled check keeps presses from acting while the buttons are off. Red maps to
		// index 0, yellow to 1 and blue to 2.
		if (redButton.buttonEnabled) {
			Debug.Log ("click red");
			mainController.createBadmintion(0);
			AudioController.Instance.Play(downCilp);
		}
    }
    void YellowClick()
    {
		if (yellowButton.buttonEnabled) {
			mainController.createBadmintion(1);
			AudioController.Instance.Play(downCilp);
		}
    }
    void  BlueClick()
    {
		if (blueButton.buttonEnabled) {
			mainController.createBadmintion(2);	
			AudioController.Instance.Play(downCilp);
		}
    }
}
