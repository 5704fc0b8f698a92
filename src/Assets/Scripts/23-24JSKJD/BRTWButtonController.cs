/*
 * Connects the red, yellow and blue scene buttons to BRTWMainController. Each press passes a fixed
 * index (0, 1 or 2) to ClickButton and plays a click sound. The controller's static
 * changeButtonEnable event switches all three buttons on or off together. Buttons start disabled
 * in Awake and only respond once the controller raises the event with true.
 */
using UnityEngine;

public class BRTWButtonController : MonoBehaviour {
    private SimpleButton redButton;
    private SimpleButton yellowButton;
    private SimpleButton blueButton;
    private BRTWMainController mainController;

    public AudioClip clickClip;

    void Awake() {
        mainController = GameObject.Find("tk2dCamera").GetComponent<BRTWMainController>();

        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
        redButton.buttonEnabled = false;
        yellowButton.buttonEnabled = false;
        blueButton.buttonEnabled = false;
    }

    /// <summary>
    /// Awake has already found the buttons, so handlers can be attached here. OnDisable detaches
    /// the same set so the static event stops calling into a disabled component.
    /// </summary>
    void OnEnable() {
        redButton.onDown += RedClick;
        yellowButton.onDown += YellowClick;
        blueButton.onDown += BlueClick;

        BRTWMainController.changeButtonEnable += ChangeEnable;
    }

    void OnDisable() {
        redButton.onDown -= RedClick;
        yellowButton.onDown -= YellowClick;
        blueButton.onDown -= BlueClick;

        BRTWMainController.changeButtonEnable -= ChangeEnable;
    }

    void ChangeEnable(bool isEnable) {
        redButton.buttonEnabled = isEnable;
        yellowButton.buttonEnabled = isEnable;
        blueButton.buttonEnabled = isEnable;
    }

    /// <summary>
    /// The index order matches BRTWMainController's direction and dance arrays: 0 is left, 1 is up
    /// and 2 is right.
    /// </summary>
    void RedClick() {
        if (redButton.buttonEnabled) {
            mainController.ClickButton(0);
            AudioController.Instance.Play(clickClip);
        }
    }

    void YellowClick() {
        if (yellowButton.buttonEnabled) {
            mainController.ClickButton(1);
            AudioController.Instance.Play(clickClip);
        }
    }

    void BlueClick() {
        if (blueButton.buttonEnabled) {
            mainController.ClickButton(2);
            AudioController.Instance.Play(clickClip);
        }
    }
}
