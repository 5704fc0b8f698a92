/*
 * Forwards presses of one tk2dUIItem, or the Z key, to BYSWMainController.ClickButton and plays
 * the shot clip. The item's enabled flag is the gate, switched by the main controller's
 * changeButtonEnable event.
 */
using UnityEngine;

public class BYSWButtonController : MonoBehaviour {
    private tk2dUIItem redButton;

    private BYSWMainController mainController;
    public AudioClip shotClip;

    //============== Awake ==============
    private void Awake() {
        mainController = GameObject.Find("tk2dCamera").GetComponent<BYSWMainController>();
        redButton = GameObject.Find("tk2dUIManager/RedButton").GetComponent<tk2dUIItem>();
        // Starts disabled until the main controller raises changeButtonEnable(true).
        redButton.enabled = false;
    }   //func end



    //============== OnEnable ==============
    private void OnEnable() {
        redButton.OnDown += RedClick;

        BYSWMainController.changeButtonEnable += ChangeEnable;
    }   //func end

    //============== OnDisable ==============
    private void OnDisable() {
        redButton.OnDown -= RedClick;

        BYSWMainController.changeButtonEnable -= ChangeEnable;
    }   //func end

    //============== RedClick ==============
    private void RedClick() {
        if (redButton.enabled) {
            mainController.ClickButton();
            AudioController.Instance.Play(shotClip);                    
        }
    }   //func end

    //============== ChangeEnable ==============
    private void ChangeEnable(bool isEnable) {
        redButton.enabled = isEnable;
    }   //func end

    //============== Update ==============
    private void Update() {
        // The Z key goes through RedClick, so it is subject to the same enabled check as a touch.
        if (Input.GetKeyDown(KeyCode.Z)) {
            RedClick();
        }
    }   //func end
}
