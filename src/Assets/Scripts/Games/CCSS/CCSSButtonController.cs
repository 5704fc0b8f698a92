/*
 * Links three on-screen buttons to CCSSMainController. They start disabled with hidden sprites,
 * and the main controller's changeButtonEnable event turns all three on or off together. Each
 * enabled press forwards a fixed index to ClickButton and plays the button sound.
 */
using UnityEngine;

public class CCSSButtonController : MonoBehaviour
{
    private SimpleButton redButton;
    private SimpleButton yellowButton;
    private SimpleButton blueButton;
    private tk2dSprite redSprite;
    private tk2dSprite blueSprite;
    private tk2dSprite yellowSprite;

    private CCSSMainController mainController;

    void Awake()
    {
        // Buttons and sprites start off so nothing can be pressed before the main controller's
        // first start state.
        mainController = GameObject.Find("tk2dCamera").GetComponent<CCSSMainController>();
        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
        redSprite = GameObject.Find("ButtonManager/RedButton/RedSprite").GetComponent<tk2dSprite>();
        yellowSprite = GameObject.Find("ButtonManager/YellowButton/YellowSprite").GetComponent<tk2dSprite>();
        blueSprite = GameObject.Find("ButtonManager/BlueButton/BlueSprite").GetComponent<tk2dSprite>();
        redButton.buttonEnabled = false;
        yellowButton.buttonEnabled = false;
        blueButton.buttonEnabled = false;
        redSprite.renderer.enabled = false;
        yellowSprite.renderer.enabled = false;
        blueSprite.renderer.enabled = false;
    }

    void OnEnable()
    {
        // Paired with OnDisable so that neither the static event nor the buttons keep calling a
        // disabled controller.
        redButton.onDown += RedClick;
        yellowButton.onDown += YellowClick;
        blueButton.onDown += BlueClick;

        CCSSMainController.changeButtonEnable += ChangeEnable;
    }

    void OnDisable()
    {
        redButton.onDown -= RedClick;
        yellowButton.onDown -= YellowClick;
        blueButton.onDown -= BlueClick;

        CCSSMainController.changeButtonEnable -= ChangeEnable;
    }

    private void ChangeEnable(bool isEnable)
    {
        if (isEnable)
        {
            redSprite.renderer.enabled = true;
            yellowSprite.renderer.enabled = true;
            blueSprite.renderer.enabled = true;
        }else
        {
            redSprite.renderer.enabled = false;
            yellowSprite.renderer.enabled = false;
            blueSprite.renderer.enabled = false;
        }
        // The enabled flag follows the event value in both branches, together with sprite
        // visibility.
        redButton.buttonEnabled = isEnable;
        yellowButton.buttonEnabled = isEnable;
        blueButton.buttonEnabled = isEnable;
    }

    private void RedClick()
    {
        // The flag check drops presses that arrive after input was switched off.
        if (redButton.buttonEnabled)
        {
            // Red sends 2, yellow 1 and blue 0. CCSSMainController looks these up in
            // buttonSpriteIdArray {2, 1, 0}, so red is compared with sprite id 0, yellow with 1
            // and blue with 2.
            mainController.ClickButton(2);
            AudioController.Instance.PlayButtonAudio();
        }
    }

    private void YellowClick()
    {
        if (yellowButton.buttonEnabled)
        {
            mainController.ClickButton(1);
            AudioController.Instance.PlayButtonAudio();
        }
    }

    private void BlueClick()
    {
        if (blueButton.buttonEnabled)
        {
            mainController.ClickButton(0);
            AudioController.Instance.PlayButtonAudio();
        }
    }
}
