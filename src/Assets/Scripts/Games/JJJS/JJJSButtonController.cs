/*
 * Forwards presses on three buttons to JJJSMainController.ClickButton as red 0, yellow 1 and blue
 * 2, the kid indices the main controller checks against its generated order. The buttons start
 * disabled and follow the main controller's changeButtonEnable event. No sound is played here; the
 * main controller plays the slap clip on each handled click.
 */
using UnityEngine;

public class JJJSButtonController : MonoBehaviour
{
    private SimpleButton redButton;
    private SimpleButton yellowButton;
    private SimpleButton blueButton;

    private JJJSMainController mainController;

    void Awake()
    {
        mainController = GameObject.Find("tk2dCamera").GetComponent<JJJSMainController>();
        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
        redButton.buttonEnabled = false;
        yellowButton.buttonEnabled = false;
        blueButton.buttonEnabled = false;
    }

    void OnEnable()
    {
        // Paired with OnDisable so the static event stops calling a disabled controller.
        redButton.onDown += RedClick;
        yellowButton.onDown += YellowClick;
        blueButton.onDown += BlueClick;

        JJJSMainController.changeButtonEnable += ChangeEnable;
    }

    void OnDisable()
    {
        redButton.onDown -= RedClick;
        yellowButton.onDown -= YellowClick;
        blueButton.onDown -= BlueClick;

        JJJSMainController.changeButtonEnable -= ChangeEnable;
    }

    private void ChangeEnable(bool isEnable)
    {
        redButton.buttonEnabled = isEnable;
        yellowButton.buttonEnabled = isEnable;
        blueButton.buttonEnabled = isEnable;
    }

    private void RedClick()
    {
        // Drops presses that arrive after input was switched off.
        if (redButton.buttonEnabled)
        {
            mainController.ClickButton(0);
        }
    }

    private void YellowClick()
    {
        if (yellowButton.buttonEnabled)
        {
            mainController.ClickButton(1);
        }
    }

    private void BlueClick()
    {
        if (blueButton.buttonEnabled)
        {
            mainController.ClickButton(2);
        }
    }
}
