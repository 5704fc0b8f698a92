/*
 * Connects three SimpleButtons, found by scene path, to WGSQQMainController: they start disabled
 * in Awake, the controller's static changeButtonEnable event switches all three together, and a
 * press on any enabled button calls ShootTheBalloon and plays the gun clip. Handlers are attached
 * in OnEnable and removed in OnDisable, so the static event drops this instance while it is
 * disabled.
 */
using UnityEngine;

public class WGSQQButtonController : MonoBehaviour {
    private SimpleButton redButton;
    private SimpleButton yellowButton;
    private SimpleButton blueButton;

    private WGSQQMainController mainController;

    public AudioClip gunClip;

    void Awake()
    {
        this.mainController = GameObject.Find("tk2dCamera").GetComponent<WGSQQMainController>();
        this.redButton = GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
        this.yellowButton = GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
        this.blueButton = GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
        this.redButton.buttonEnabled = false;
        this.yellowButton.buttonEnabled = false;
        this.blueButton.buttonEnabled = false;
    }
    void OnEnable()
    {
        this.redButton.onDown += RedClick;
        this.yellowButton.onDown += YellowClick;
        this.blueButton.onDown += BlueClick;
        WGSQQMainController.changeButtonEnable += ChangeEnable;
    }
    void OnDisable()
    {
        this.redButton.onDown -= RedClick;
        this.yellowButton.onDown -= YellowClick;
        this.blueButton.onDown -= BlueClick;
        WGSQQMainController.changeButtonEnable -= ChangeEnable;
    }
    void ChangeEnable(bool isEnable)
    {
        this.redButton.buttonEnabled = isEnable;
        this.yellowButton.buttonEnabled = isEnable;
        this.blueButton.buttonEnabled = isEnable;
    }
    void RedClick()
    {
        // All three buttons act the same; the enabled check drops presses made while the main
        // controller has play stopped.
        if (redButton.buttonEnabled)
        {
            mainController.ShootTheBalloon();
            AudioController.Instance.Play(gunClip);
        }
    }
    void YellowClick()
    {
        if (yellowButton.buttonEnabled)
        {
            mainController.ShootTheBalloon();
            AudioController.Instance.Play(gunClip);
        }
    }
    void BlueClick()
    {
        if (blueButton.buttonEnabled)
        {
            mainController.ShootTheBalloon();
            AudioController.Instance.Play(gunClip);
        }
    }
}
