/*
 * Runs the three colour buttons of the BYDR game. A press asks BYDRMainController.ClickButton
 * whether that index is the landed fly. On a right guess it records the current accelerometer y,
 * shows the black bar over that button and locks the buttons. Update then waits for the device's y
 * acceleration to shift before hiding the bar and calling SlapFly. The main controller's
 * changeButtonEnable event switches all three buttons on or off.
 */
using UnityEngine;

public class BYDRButtonController : MonoBehaviour {
    private SimpleButton redButton;
    private SimpleButton yellowButton;
    private SimpleButton blueButton;

    private GameObject blackBar;
    private float gravityY;
    private bool startCheckGravity;
    private BYDRMainController mainController;

    //============== Awake ==============
    private void Awake() {
        mainController = GameObject.Find("tk2dCamera").GetComponent<BYDRMainController>();
        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();

        blackBar = GameObject.Find("BlackBar");

        // Buttons stay disabled until the main controller raises changeButtonEnable(true) at the
        // start of a round.
        redButton.buttonEnabled = false;
        yellowButton.buttonEnabled = false;
        blueButton.buttonEnabled = false;

        HideSlap();
    }   //func end

    //============== OnEnable ==============
    private void OnEnable() {
        // Subscriptions here are matched one for one in OnDisable.
        redButton.onDown += RedClick;
        yellowButton.onDown += YellowClick;
        blueButton.onDown += BlueClick;

        BYDRMainController.changeButtonEnable += ChangeEnable;
    }   //func end

    //============== OnDisable ==============
    private void OnDisable() {
        redButton.onDown -= RedClick;
        yellowButton.onDown -= YellowClick;
        blueButton.onDown -= BlueClick;

        BYDRMainController.changeButtonEnable -= ChangeEnable;
    }   //func end

    //============== ChangeEnable ==============
    private void ChangeEnable(bool isEnable) {
        redButton.buttonEnabled = isEnable;
        yellowButton.buttonEnabled = isEnable;
        blueButton.buttonEnabled = isEnable;
    }   //func end

    //============== RedClick ==============
    private void RedClick() {
        if (redButton.buttonEnabled) {

            // Indices 0, 1 and 2 map red, yellow and blue to the main controller's fly slots. On a
            // wrong index ClickButton returns false and disables the buttons itself through the
            // event.
            if (mainController.ClickButton(0)) {
                // Baseline reading taken at the moment of a right guess, used by Update to detect
                // the slap motion.
                gravityY = Input.acceleration.y;
                startCheckGravity = true;
                ShowSlap(redButton);
                // Locks all buttons locally so no second press is accepted while waiting for the
                // motion.
                ChangeEnable(false);
            }

        }
    }   //func end

    //============== YellowClick ==============
    private void YellowClick() {
        if (yellowButton.buttonEnabled) {

            if (mainController.ClickButton(1)) {
                gravityY = Input.acceleration.y;
                startCheckGravity = true;
                ShowSlap(yellowButton);
                ChangeEnable(false);
            }

        }
    }   //func end

    //============== BlueClick ==============
    private void BlueClick() {
        if (blueButton.buttonEnabled) {

            if (mainController.ClickButton(2)) {
                gravityY = Input.acceleration.y;
                startCheckGravity = true;
                ShowSlap(blueButton);
                ChangeEnable(false);
            }

        }
    }   //func end

    //============== ShowSlap ==============
    private void ShowSlap(SimpleButton temp_button) {
        // Moves the bar only horizontally, to the chosen button's x.
        blackBar.transform.position = new Vector3(temp_button.transform.position.x, blackBar.transform.position.y, blackBar.transform.position.z);
        blackBar.renderer.enabled = true;
        blackBar.transform.GetChild(0).renderer.enabled = true;
        blackBar.transform.GetChild(1).renderer.enabled = true;
    }   //func end

    //============== HideSlap ==============
    private void HideSlap() {
        blackBar.renderer.enabled = false;
        blackBar.transform.GetChild(0).renderer.enabled = false;
        blackBar.transform.GetChild(1).renderer.enabled = false;
    }   //func end

    //============== Update ==============
    private void Update() {
        if (startCheckGravity) {
            // Compares magnitudes only. Example: a baseline of -0.9 and a reading of -0.75 differ
            // by 0.15 and trigger the slap; a reading of +0.9 does not.
            if (Mathf.Abs(Mathf.Abs(Input.acceleration.y) - Mathf.Abs(gravityY)) > 0.1f) {
                // The flag is cleared first so SlapFly is called once per right guess.
                startCheckGravity = false;
                HideSlap();
                mainController.SlapFly();
            }
        }
    }   //func end

}
