/*
 * Provides two buttons, also triggered by keys Z and X, that must be pressed in turn. Each press
 * disables its own button, grays its sprite, re-enables the other and calls the main controller's
 * moveAnimate with 0 for red or 1 for blue. Both stay disabled until the main controller's
 * changeButtonEnable event turns them on.
 */
using UnityEngine;

public class XBCHJButtonController : MonoBehaviour
{
    private XBCHJMainController mainController;

    private tk2dUIItem redButton;
    private tk2dUIItem blueButton;
    private tk2dSlicedSprite redSprite;
    private tk2dSlicedSprite blueSprite;

    public AudioClip fallClip;

    void Awake()
    {
        mainController = GameObject.Find("tk2dCamera").GetComponent<XBCHJMainController>();
        redButton = GameObject.Find("tk2dUIManager/RedButton").GetComponent<tk2dUIItem>();
        blueButton = GameObject.Find("tk2dUIManager/BlueButton").GetComponent<tk2dUIItem>();
        redSprite = redButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
        blueSprite = blueButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
        redButton.enabled = false;
        blueButton.enabled = false;
    }

    /// <summary>
    /// Relies on Awake having cached the buttons; OnDisable removes each subscription so a disabled
    /// object gets no callbacks.
    /// </summary>
    void OnEnable() {
        redButton.OnDown += RedClick;
        blueButton.OnDown += BlueClick;
        XBCHJMainController.changeButtonEnable += ChangeEnable;
    }

    void OnDisable() {
        redButton.OnDown -= RedClick;
        blueButton.OnDown -= BlueClick;
        XBCHJMainController.changeButtonEnable -= ChangeEnable;
    }

    /// <summary>
    /// Disabling leaves the gray or white colors as they are, while enabling resets both to white.
    /// </summary>
    void ChangeEnable(bool isEnable) {
        redButton.enabled = isEnable;
        blueButton.enabled = isEnable;
        if (isEnable) {
            redSprite.color = Color.white;
            blueSprite.color = Color.white;
        }
    }

    void RedClick() {
        // Needed because Update calls this directly from the keyboard, bypassing the button's own
        // state.
        if (!redButton.enabled) {
            return;
        }
        redButton.enabled = false;
        redSprite.color = Color.gray;
        blueButton.enabled = true;
        blueSprite.color = Color.white;
        mainController.moveAnimate(0);
        AudioController.Instance.Play(fallClip);
    }

    void BlueClick() {
        if (!blueButton.enabled) { 
            return;
        }
        blueButton.enabled = false;
        blueSprite.color = Color.gray;
        redButton.enabled = true;
        redSprite.color = Color.white;
        mainController.moveAnimate(1);
        AudioController.Instance.Play(fallClip);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Z)) {
            RedClick();
        }
        if (Input.GetKeyDown(KeyCode.X)) {
            BlueClick();
        }
    }
	
}
