/*
 * Runs the store screen, where gold is traded for gameDots. Awake adjusts the background music,
 * finds the buttons and counters by name and draws the current balances. The exchange button buys
 * one gameDot for 30 gold and redraws, or spawns a not-enough-coins tip when the purchase fails.
 * Back and the Android Escape key both return to HomeScene.
 */
using UnityEngine;

public class StoreController : MonoBehaviour {

	private tk2dTextMesh coinNumberText;
	private tk2dTextMesh keyNumberText;
	private tk2dUIItem exchange0;
	private tk2dUIItem backButton;

	void Awake () {
		BackgroundMusicController.Instance.ChangePositionAndLoud ();
		exchange0 = GameObject.Find ("ExchangeButton0").GetComponent<tk2dUIItem> ();
		backButton=GameObject.Find("BackButton").GetComponent<tk2dUIItem>();
		coinNumberText = GameObject.Find ("CoinNumberText").GetComponent<tk2dTextMesh> ();
		keyNumberText = GameObject.Find ("KeyNumberText").GetComponent<tk2dTextMesh> ();
		ShowCoinAndKey ();
	}

	void OnEnable () {
		exchange0.OnClick+=Exchange0;
		backButton.OnClick+=Back;
	}

	void OnDisable () {
		exchange0.OnClick-=Exchange0;
		backButton.OnClick-=Back;
	}

	void Exchange0 () {
		if (PlayerPrefsController.Instance.BuyOneGameDot()) {
			ShowCoinAndKey ();
		} else {
			GameObject tips=Resources.Load ("Tips_CoinNotEnough") as GameObject;
			// The tip prefab is placed at its own stored position; nothing here removes it.
			Instantiate(tips,tips.transform.position,Quaternion.identity);
		}
		AudioController.Instance.PlayButtonAudio ();
	}

	void Back () {
		Application.LoadLevel ("HomeScene");
		AudioController.Instance.PlayButtonAudio ();
	}

	private void ShowCoinAndKey(){
		Debug.Log("coinNumber Start" + PlayerPrefsController.Instance.gameGold.ToString());
		// Commit pushes the new text into the tk2d mesh; without it the counter keeps showing its
		// old value.
		coinNumberText.text=PlayerPrefsController.Instance.gameGold.ToString();
		coinNumberText.Commit();
		Debug.Log ("coin" + coinNumberText.text);

		keyNumberText.text=PlayerPrefsController.Instance.gameDot.ToString();
		keyNumberText.Commit();
		Debug.Log ("key" + keyNumberText.text);
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android) {
			Application.LoadLevel("HomeScene");
		}
	}

}
