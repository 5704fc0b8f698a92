/*
 * Bridges the three colored buttons and the flower-pot game controller. The buttons start
 * disabled. Each one is enabled only when the controller raises changeButtonEnable for its index,
 * and changeButtonDisenable turns all three off together. A press on an enabled button passes its
 * index (red 0, yellow 1, blue 2) to CatchFlowerpot and plays the button sound.
 */
using UnityEngine;

public class HPBZWButtonController : MonoBehaviour {
	
	private SimpleButton redButton;
	
	private SimpleButton yellowButton;
	
	private SimpleButton blueButton;
	
	private HPBZWMainController mainController;
	
	/// <summary>
	/// The buttons are looked up here because OnEnable subscribes to them and runs after Awake.
	/// They begin disabled so no press counts before the first pot falls.
	/// </summary>
	void Awake()
	{
		mainController = GameObject.Find("tk2dCamera").GetComponent<HPBZWMainController>();
		
		redButton =  GameObject.Find("ButtonManager/RedButton").GetComponent<SimpleButton>();
		yellowButton =  GameObject.Find("ButtonManager/YellowButton").GetComponent<SimpleButton>();
		blueButton =  GameObject.Find("ButtonManager/BlueButton").GetComponent<SimpleButton>();
		
		redButton.buttonEnabled = false;
		yellowButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
	}
	
	void OnEnable()
	{
		redButton.onDown += RedClick;
		yellowButton.onDown += YellowClick;
		blueButton.onDown += BlueClick;
	
		HPBZWMainController.changeButtonEnable+=ChangeEnable;
		HPBZWMainController.changeButtonDisenable+=ChangeDisenable;
	}
	
	void OnDisable()
	{
		redButton.onDown -= RedClick;
		yellowButton.onDown -= YellowClick;
		blueButton.onDown -= BlueClick;
		
		HPBZWMainController.changeButtonEnable-=ChangeEnable;
		HPBZWMainController.changeButtonDisenable-=ChangeDisenable;
	}

	void ChangeDisenable()
	{
		redButton.buttonEnabled = false;
		yellowButton.buttonEnabled = false;
		blueButton.buttonEnabled = false;
	}
	
	/// <summary>
	/// Indexes outside 0 to 2 are ignored.
	/// </summary>
	void ChangeEnable(int index,bool enable)
	{
		switch(index)
		{
			case 0:
				redButton.buttonEnabled = enable;
				break;
			case 1:
				yellowButton.buttonEnabled = enable;
				break;
			case 2:
				blueButton.buttonEnabled = enable;
				break;
			default:
				break;
		}
		
	}
	/// <summary>
	/// The button is not disabled here. CatchFlowerpot turns it off through
	/// changeButtonEnable(index, false).
	/// </summary>
	void RedClick()
	{
		if(redButton.buttonEnabled)
		{
			mainController.CatchFlowerpot(0);
			AudioController.Instance.PlayButtonAudio();
		}
	}
	
	void YellowClick()
	{
		if(yellowButton.buttonEnabled)
		{
			mainController.CatchFlowerpot(1);
			AudioController.Instance.PlayButtonAudio();
		}
	}
	void BlueClick()
	{
		if(blueButton.buttonEnabled)
		{
			mainController.CatchFlowerpot(2);
			AudioController.Instance.PlayButtonAudio();
		}
	}
}
