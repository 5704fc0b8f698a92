/*
 * Shows an app store result hint. The OK button stays hidden until Success or Fail swaps the
 * sprite to the matching hint and reveals the button, and clicking OK destroys the whole hint
 * object.
 */
using UnityEngine;

public class AppStoreHint : MonoBehaviour {
	
	public tk2dUIItem okButton;
	public tk2dSprite hintSprite;
	
	void Awake(){
		okButton.gameObject.SetActive(false);
	}
	
	void OnEnable(){
		okButton.OnClick += DestoryMySelf;
	}
	
	void OnDisable(){
		okButton.OnClick -= DestoryMySelf;
	}
	
	void DestoryMySelf(){
		Destroy(gameObject);
	}
	
	public void Success(){
		okButton.gameObject.SetActive(true);
		hintSprite.spriteId = hintSprite.GetSpriteIdByName("appstoreSuccessHint");
	}
	
	public void Fail(){
		okButton.gameObject.SetActive(true);
		hintSprite.spriteId = hintSprite.GetSpriteIdByName("appstoreFailHint");
	}
}
