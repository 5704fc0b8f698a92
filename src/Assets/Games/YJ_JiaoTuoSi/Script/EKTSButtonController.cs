/*
 * Connects one red button to the EKTS controller: each enabled press calls ClickButton and plays
 * the shared button sound. The button starts disabled and follows the controller's static
 * changeButtonEnable event, subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;

public class EKTSButtonController : MonoBehaviour
{
    //引用按钮
    private SimpleButton redButton;

    private EKTSMainController mainController;

    void Awake()
    {
        mainController = GameObject.Find("tk2dCamera").GetComponent<EKTSMainController>();
        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        redButton.buttonEnabled = false;
    }

    void OnEnable()
    {
        redButton.onDown += RedClick;
        EKTSMainController.changeButtonEnable += ChangeEnable;
    }

    void OnDisable()
    {
        redButton.onDown -= RedClick;
        EKTSMainController.changeButtonEnable -= ChangeEnable;
    }

    void RedClick()
    {
        // Presses while the button is disabled are ignored.
        if(redButton.buttonEnabled)
        {
            mainController.ClickButton();
            AudioController.Instance.PlayButtonAudio();	//播放音效
        }
    }

    void ChangeEnable(bool isEnable)
    {
        redButton.buttonEnabled = isEnable;
    }
}
