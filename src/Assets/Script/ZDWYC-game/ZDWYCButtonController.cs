/*
 * Drives ZDWYCMainController from three tk2dUIItem buttons or the Z, X and C keys. Red and blue
 * alternate: pressing one disables and greys it and re-enables the other, so red and blue taps,
 * sent as ClickButton(0) and ClickButton(1), must come in turn, while yellow sends ClickButton(2)
 * for the win check. The main controller's changeButtonEnable event enables or disables all three
 * at once.
 */
using UnityEngine;

public class ZDWYCButtonController : MonoBehaviour
{
    private ZDWYCMainController mainController;

    private tk2dUIItem redButton;
    private tk2dUIItem yellowButton;
    private tk2dUIItem blueButton;
    private tk2dSlicedSprite redSprite;
    private tk2dSlicedSprite blueSprite;

    public AudioClip slapClip;

    void Awake()
    {
        mainController = GameObject.Find("tk2dCamera").GetComponent<ZDWYCMainController>();
        this.redButton = GameObject.Find("tk2dUIManager/RedButton").GetComponent<tk2dUIItem>();
        this.yellowButton = GameObject.Find("tk2dUIManager/YellowButton").GetComponent<tk2dUIItem>();
        this.blueButton = GameObject.Find("tk2dUIManager/BlueButton").GetComponent<tk2dUIItem>();
        // Only red and blue get their sprites tinted, since only they take part in the
        // alternation.
        redSprite = redButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
        blueSprite = blueButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
        redButton.enabled = false;
        yellowButton.enabled = false;
        blueButton.enabled = false;
    }
    void OnEnable()
    {
        redButton.OnDown += RedClick;
        yellowButton.OnDown += YellowClick;
        blueButton.OnDown += BlueClick;
        ZDWYCMainController.changeButtonEnable += ChangeEnable;
    }

    void OnDisable()
    {
        redButton.OnDown -= RedClick;
        yellowButton.OnDown -= YellowClick;
        blueButton.OnDown -= BlueClick;
        ZDWYCMainController.changeButtonEnable -= ChangeEnable;
    }
    void ChangeEnable(bool isEnable)
    {
        Debug.Log(isEnable);
        // Enabling turns on red and blue together, so the first tap after play starts may be
        // either one.
        redButton.enabled = isEnable;
        yellowButton.enabled = isEnable;
        blueButton.enabled = isEnable;
    }
    void RedClick()
    {
        if (redButton.enabled)
        {
            redButton.enabled = false;
            redSprite.color = Color.gray;
            blueButton.enabled = true;
            blueSprite.color = Color.white;
            mainController.ClickButton(0);
            AudioController.Instance.Play(slapClip);
        }
    }
    void BlueClick()
    {
        if (blueButton.enabled)
        {
            blueButton.enabled = false;
            blueSprite.color = Color.gray;
            redButton.enabled = true;
            redSprite.color = Color.white;
            mainController.ClickButton(1);
            AudioController.Instance.Play(slapClip);
        }
    }
    void YellowClick()
    {
        if (yellowButton.enabled)
        {
            mainController.ClickButton(2);
            AudioController.Instance.PlayButtonAudio();
        }
    }
    void Update()
    {
        // Keys call the same handlers, so they obey the same enabled checks and alternation.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            RedClick();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            YellowClick();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            BlueClick();
        }
    }
}
