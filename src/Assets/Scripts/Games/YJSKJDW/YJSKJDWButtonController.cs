/*
 * Counts presses on three buttons separately and shows each count on the text mesh that is the
 * button's first child. Each enabled press increments that button's count and sends its index (red
 * 0, yellow 1, blue 2) with the new count to YJSKJDWMainController.ClickButton. The
 * changeButtonEnable event switches the buttons and, when enabling, resets the counts to zero and
 * shows them. The hideText event hides the counts and leaves the buttons as they are.
 */
using UnityEngine;

public class YJSKJDWButtonController : MonoBehaviour
{
    private SimpleButton redButton;
    private SimpleButton yellowButton;
    private SimpleButton blueButton;
    private tk2dTextMesh redText;
    private tk2dTextMesh yellowText;
    private tk2dTextMesh blueText;

    /// <summary>
    /// Press counts per button for the current input phase, reset to 0 each time input is enabled.
    /// </summary>
    private int redNumber;
    private int yellowNumber;
    private int blueNumber;

    private YJSKJDWMainController mainController;

    void Awake()
    {
        mainController = GameObject.Find("tk2dCamera").GetComponent<YJSKJDWMainController>();
        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
        // Each button's first child must carry a tk2dTextMesh, or this lookup yields null.
        redText = redButton.transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>();
        yellowText = yellowButton.transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>();
        blueText = blueButton.transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>();
        redButton.buttonEnabled = false;
        yellowButton.buttonEnabled = false;
        blueButton.buttonEnabled = false;
        // Counts stay hidden until the first enable.
        redText.renderer.enabled = false;
        yellowText.renderer.enabled = false;
        blueText.renderer.enabled = false;

        redNumber = 0;
        yellowNumber = 0;
        blueNumber = 0;
        redText.text = redNumber.ToString();
        redText.Commit();
        blueText.text = blueNumber.ToString();
        blueText.Commit();
        yellowText.text = yellowNumber.ToString();
        yellowText.Commit();
    }

    void OnEnable()
    {
        redButton.onDown += RedClick;
        yellowButton.onDown += YellowClick;
        blueButton.onDown += BlueClick;

        YJSKJDWMainController.changeButtonEnable += ChangeEnable;
        YJSKJDWMainController.hideText += HideTextValue;
    }

    void OnDisable()
    {
        redButton.onDown -= RedClick;
        yellowButton.onDown -= YellowClick;
        blueButton.onDown -= BlueClick;

        YJSKJDWMainController.changeButtonEnable -= ChangeEnable;
        YJSKJDWMainController.hideText -= HideTextValue;
    }

    private void ChangeEnable(bool isEnable)
    {
        redButton.buttonEnabled = isEnable;
        yellowButton.buttonEnabled = isEnable;
        blueButton.buttonEnabled = isEnable;
        // Disabling leaves the counts visible, so the last values stay on screen until hideText
        // hides them.
        if (isEnable)
        {
            redText.renderer.enabled = true;
            yellowText.renderer.enabled = true;
            blueText.renderer.enabled = true;
            redNumber = 0;
            yellowNumber = 0;
            blueNumber = 0;
            redText.text = redNumber.ToString();
            redText.Commit();
            blueText.text = blueNumber.ToString();
            blueText.Commit();
            yellowText.text = yellowNumber.ToString();
            yellowText.Commit();
        }
    }

    private void RedClick()
    {
        if (redButton.buttonEnabled)
        {
            // The count is updated and shown before ClickButton, so the main controller receives
            // the value including this press; the first press sends 1.
            redNumber = redNumber + 1;
            redText.text = redNumber.ToString();
            redText.Commit();
            mainController.ClickButton(0, redNumber);
            AudioController.Instance.PlayButtonAudio();
        }
    }

    private void YellowClick()
    {
        if (yellowButton.buttonEnabled)
        {
            yellowNumber = yellowNumber + 1;
            yellowText.text = yellowNumber.ToString();
            yellowText.Commit();
            mainController.ClickButton(1, yellowNumber);
            AudioController.Instance.PlayButtonAudio();
        }
    }

    private void BlueClick()
    {
        if (blueButton.buttonEnabled)
        {
            blueNumber = blueNumber + 1;
            blueText.text = blueNumber.ToString();
            blueText.Commit();
            mainController.ClickButton(2, blueNumber);
            AudioController.Instance.PlayButtonAudio();
        }
    }

    /// <summary>
    /// Hides only the texts; counts and button states are kept.
    /// </summary>
    private void HideTextValue()
    {
        redText.renderer.enabled = false;
        yellowText.renderer.enabled = false;
        blueText.renderer.enabled = false;
    }
}
