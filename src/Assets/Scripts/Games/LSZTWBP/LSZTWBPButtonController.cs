/*
 * Drives the three buttons of the LSZTWBP game. Pressing an enabled button disables just that
 * button, switches its sprite to 18_book and reports its index to
 * LSZTWBPMainController.ClickButton. The main controller's changeButtonGraph event resets all
 * sprites to 18_cellphone each round. Its changeButtonEnable event switches all three buttons
 * together.
 */
using UnityEngine;

public class LSZTWBPButtonController : MonoBehaviour {

    private SimpleButton redButton;
    private SimpleButton yellowButton;
    private SimpleButton blueButton;

    private tk2dSprite redSprite;
    private tk2dSprite blueSprite;
    private tk2dSprite yellowSprite;

    private LSZTWBPMainController mainController;
    public AudioClip clickClip;

    //============== Awake ==============
    private void Awake() {
        mainController = GameObject.Find("tk2dCamera").GetComponent<LSZTWBPMainController>();

        redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();

        redSprite = GameObject.Find("ButtonManager/RedButton/RedSprite").GetComponent<tk2dSprite>();
        yellowSprite = GameObject.Find("ButtonManager/YellowButton/YellowSprite").GetComponent<tk2dSprite>();
        blueSprite = GameObject.Find("ButtonManager/BlueButton/BlueSprite").GetComponent<tk2dSprite>();

        // Buttons stay disabled until the main controller opens input for a round.
        redButton.buttonEnabled = false;
        yellowButton.buttonEnabled = false;
        blueButton.buttonEnabled = false;
    }   //func end

    //============== OnEnable ==============
    private void OnEnable() {
        redButton.onDown += RedClick;
        yellowButton.onDown += YellowClick;
        blueButton.onDown += BlueClick;

        LSZTWBPMainController.changeButtonEnable += ChangeEnable;
        LSZTWBPMainController.changeButtonGraph += ChangeGraph;
    }   //func end

    //============== OnDisable ==============
    private void OnDisable() {
        redButton.onDown -= RedClick;
        yellowButton.onDown -= YellowClick;
        blueButton.onDown -= BlueClick;

        LSZTWBPMainController.changeButtonEnable -= ChangeEnable;
        LSZTWBPMainController.changeButtonGraph -= ChangeGraph;
    }   //func end

    //============== ChangeEnable ==============
    private void ChangeEnable(bool isEnable) {
        redButton.buttonEnabled = isEnable;
        yellowButton.buttonEnabled = isEnable;
        blueButton.buttonEnabled = isEnable;
    }   //func end

    //============== ChangeGraph ==============
    private void ChangeGraph() {
        // Called at the start of every round to undo the 18_book sprites set by presses.
        redSprite.spriteId = redSprite.GetSpriteIdByName("18_cellphone");
        yellowSprite.spriteId = yellowSprite.GetSpriteIdByName("18_cellphone");
        blueSprite.spriteId = blueSprite.GetSpriteIdByName("18_cellphone");
    }   //func end

    //============== RedClick ==============
    private void RedClick() {
        if (redButton.buttonEnabled) {
            // Disabling the button before reporting means each button can count only once per
            // round, which matters because the main controller counts presses against the number
            // of strict teachers.
            redButton.buttonEnabled = false;
            redSprite.spriteId = redSprite.GetSpriteIdByName("18_book");
            // Index 0, 1 or 2 matches the main controller's teacher slots.
            mainController.ClickButton(0);
            AudioController.Instance.Play(clickClip);            
        }
    }   //func end

    //============== YellowClick ==============
    private void YellowClick() {
        if (yellowButton.buttonEnabled) {
            yellowButton.buttonEnabled = false;
            yellowSprite.spriteId = yellowSprite.GetSpriteIdByName("18_book");
            mainController.ClickButton(1);
            AudioController.Instance.Play(clickClip);            
        }
    }   //func end

    //============== BlueClick ==============
    private void BlueClick() {
        if (blueButton.buttonEnabled) {
            blueButton.buttonEnabled = false;
            blueSprite.spriteId = blueSprite.GetSpriteIdByName("18_book");
            mainController.ClickButton(2);
            AudioController.Instance.Play(clickClip);            
        }
    }   //func end




}
