/*
 * Confirms spending a gameDot to unlock the next level. Yes first tries
 * PlayerPrefsController.UseKey. On success it unlocks the next level and loads GameLevelScene; on
 * failure it clears isHaveKey and swaps in a not-enough hint, so a second Yes opens StoreScene
 * instead. No closes the dialog.
 */
using UnityEngine;

public class UseKeyController : MonoBehaviour {
	public tk2dUIItem noButton;
	public tk2dUIItem yesButton;
	public tk2dSprite hintSprite;
	public tk2dSprite tipSprite;

	private bool isHaveKey=true;

	void OnEnable () {
		noButton.OnClick+=NoClick;
		yesButton.OnClick+=YesClick;
	}

	void OnDisable () {
		noButton.OnClick-=NoClick;
		yesButton.OnClick-=YesClick;
	}

	void YesClick () {
		AudioController.Instance.PlayButtonAudio();
		if (isHaveKey) {
			bool isUseKey = PlayerPrefsController.Instance.UseKey();
			if(isUseKey){
				MainController.GetInstance().SetNextLevelUnlock();
				Application.LoadLevel("GameLevelScene");
			}else{
				isHaveKey=false;
				tipSprite.spriteId=tipSprite.GetSpriteIdByName("tips_title_tips");
				hintSprite.spriteId=hintSprite.GetSpriteIdByName("keyNotEnoughHint");
			}
		} else {
			Application.LoadLevel("StoreScene");
		}
	
	}

	void NoClick () {
		AudioController.Instance.PlayButtonAudio();
		Destroy (gameObject);
	}
}
