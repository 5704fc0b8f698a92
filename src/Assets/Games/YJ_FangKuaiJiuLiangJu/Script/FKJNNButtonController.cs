/*
 * Drives two alternating buttons for the milking game: pressing one greys it out and enables the
 * other, so points only come from pressing red and blue in turn. Each accepted press calls the
 * controller's ClickButton with 0 for red or 1 for blue and plays a click sound. The controller's
 * changeButtonEnable event resets the pair with red active, or disables both; the Z and X keys act
 * as red and blue.
 */
using UnityEngine;

public class FKJNNButtonController : MonoBehaviour
{
    //引用两个按钮
    private tk2dUIItem redButton;
    private tk2dUIItem blueButton;

    private tk2dSlicedSprite redSprite;
    private tk2dSlicedSprite blueSprite;

    private FKJNNMainController mainController;

    public AudioClip clickClip;

    void Awake()
    {
        mainController = GameObject.Find("tk2dCamera").GetComponent<FKJNNMainController>();
        redButton = GameObject.Find("tk2dUIManager/RedButton").GetComponent<tk2dUIItem>();
        blueButton = GameObject.Find("tk2dUIManager/BlueButton").GetComponent<tk2dUIItem>();
        
        redSprite = redButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
        blueSprite = blueButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();

        // Red is shown as the first button to press.
        blueSprite.color = Color.gray;
        redSprite.color = Color.white;
    }

    void OnEnable()
    {
        redButton.OnDown += RedClick;
        blueButton.OnDown += BlueClick;
        FKJNNMainController.changeButtonEnable += ChangeEnable;
    }

    void OnDisable()
    {
        redButton.OnDown -= RedClick;
        blueButton.OnDown -= BlueClick;
        FKJNNMainController.changeButtonEnable -= ChangeEnable;
    }

    void ChangeEnable(bool isEnable)
    {
        if (isEnable)
        {

            // Enabling always resets the pair to red first, whatever was pressed last.
            blueButton.enabled = false;
            blueSprite.color = Color.gray;

            redButton.enabled = true;
            redSprite.color = Color.white;
        }
        else
        {
            // Disabling turns off both items but leaves their colours as they were.
            redButton.enabled = isEnable;
            blueButton.enabled = isEnable;
        }
    }

    void RedClick()
    {
        // The keyboard path in Update calls here directly, so this check is what keeps key presses
        // out while the button is off.
        if(!redButton.enabled)
        {
            return;
        }

        redButton.enabled = false;
        redSprite.color = Color.gray;

        blueButton.enabled = true;
        blueSprite.color = Color.white;

        mainController.ClickButton(0);
        AudioController.Instance.Play(clickClip);
    }

    void BlueClick()
    {
        if(!blueButton.enabled)
        {
            return;
        }

        blueButton.enabled = false;
        blueSprite.color = Color.gray;

        redButton.enabled = true;
        redSprite.color = Color.white;

        mainController.ClickButton(1);
        AudioController.Instance.Play(clickClip);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            RedClick();
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            BlueClick();
        }
    }
}
