/*
 * Connects three on-screen buttons to the plank game's controller, sending lane indices 0, 1 and 2
 * for red, yellow and blue. The buttons start disabled and are switched together by the
 * controller's static changeButtonEnable event, which is subscribed in OnEnable and removed in
 * OnDisable.
 */
using UnityEngine;

public class FKJLJButtonController : MonoBehaviour
{
    //引用三个按钮
    private SimpleButton redButton;
    private SimpleButton yellowButton;
    private SimpleButton blueButton;

    private FKJLJMainController mainController;

    void Awake()
    {
        mainController = GameObject.Find("tk2dCamera").GetComponent<FKJLJMainController>();
        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
        
        // Awake runs before OnEnable, so the references exist before the handlers attach;
        // disabling here blocks input until the controller starts play.
        redButton.buttonEnabled = false;
        yellowButton.buttonEnabled = false;
        blueButton.buttonEnabled = false;
    }

    void OnEnable()
    {
        redButton.onDown += RedClick;
        yellowButton.onDown += YellowClick;
        blueButton.onDown += BlueClick;
        FKJLJMainController.changeButtonEnable += ChangeEnable;
    }

    void OnDisable()
    {
        redButton.onDown -= RedClick;
        yellowButton.onDown -= YellowClick;
        blueButton.onDown -= BlueClick;
        FKJLJMainController.changeButtonEnable -= ChangeEnable;
    }

    void ChangeEnable(bool isEnable)
    {
        redButton.buttonEnabled = isEnable;
        yellowButton.buttonEnabled = isEnable;
        blueButton.buttonEnabled = isEnable;
    }

    void RedClick()
    {
        // The flag is checked on each press, so presses while play is stopped reach nothing.
        if(redButton.buttonEnabled)
        {
            mainController.ClickButton(0);
        }
    }

    void YellowClick()
    {
        if(yellowButton.buttonEnabled)
        {
            mainController.ClickButton(1);
        }
    }

    void BlueClick()
    {
        if(blueButton.buttonEnabled)
        {
            mainController.ClickButton(2);
        }
    }
}
