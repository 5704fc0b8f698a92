/*
 * Holds the player's saved settings and currency in one lazily created instance backed by
 * PlayerPrefs. The first access to Instance loads every key and writes a default for any missing
 * one, so later reads find it; it also grants start-up gold. Every change method updates the field
 * and writes the matching key at once. The audio toggles also tell the music or sound controller
 * to recheck its state.
 */
using UnityEngine;

public class PlayerPrefsController {

	private static PlayerPrefsController instance;

	public int gameDot;
	public int gameGold;
	public AudioState bgMusicState;
	public AudioState soundEffectState;
	public string isFisrtBuy;
	
	/// <summary>
	/// This class is not a MonoBehaviour, so the instance survives scene loads, and GetAllPrefs
	/// runs only on the first access.
	/// </summary>
	public static PlayerPrefsController Instance {
		get{
			if(instance == null){
				instance=new PlayerPrefsController();
				instance.GetAllPrefs();
			}
			return instance;
		}
	}

	void  GetAllPrefs() {

		if (PlayerPrefs.HasKey ("bgMusicState")) {
			bgMusicState=(AudioState)PlayerPrefs.GetInt("bgMusicState");
		} else {
			bgMusicState=AudioState.turnOn;
			PlayerPrefs.SetInt("bgMusicState",(int)bgMusicState);
		}

		if (PlayerPrefs.HasKey ("soundEffectState")) {
			soundEffectState=(AudioState)PlayerPrefs.GetInt("soundEffectState");
		} else {
			soundEffectState=AudioState.turnOn;
			PlayerPrefs.SetInt("soundEffectState",(int)soundEffectState);
		}

		if (PlayerPrefs.HasKey ("gameDot")) {
			gameDot = PlayerPrefs.GetInt ("gameDot");
		} else {
			// A new player starts with one gameDot.
			gameDot=1;
			PlayerPrefs.SetInt("gameDot",gameDot);
		}
		
		if (PlayerPrefs.HasKey ("gameGold")) {
			gameGold = PlayerPrefs.GetInt ("gameGold");
		} else {
			gameGold=0;
			PlayerPrefs.SetInt("gameGold",gameGold);
		}

		// This is a one-time gold bonus. A player with no isOldUser key gets 60 and a stored value
		// of 1 gets 30; both cases then store 2, so this block grants nothing on later loads.
		// Example: a fresh install ends with gameGold 0 + 60 = 60.
		if (PlayerPrefs.HasKey ("isOldUser")) {
			if(PlayerPrefs.GetInt("isOldUser") == 1){
				gameGold=gameGold + 30;
				PlayerPrefs.SetInt("gameGold",gameGold);
				PlayerPrefs.SetInt("isOldUser",2);
			}
		} else {
			gameGold=gameGold + 60;
			PlayerPrefs.SetInt("gameGold",gameGold);
			PlayerPrefs.SetInt("isOldUser",2);
		}

		if (PlayerPrefs.HasKey ("isFisrtBuy")) {
			isFisrtBuy = PlayerPrefs.GetString ("isFisrtBuy");
		} else {
			isFisrtBuy="false";
			PlayerPrefs.SetString("isFisrtBuy",isFisrtBuy);
		}

	}

	public void ChangeBgMusicState() {
		if (bgMusicState == AudioState.turnOn) {
			bgMusicState=AudioState.turnOff;
		}else{
			bgMusicState=AudioState.turnOn;
		}
		PlayerPrefs.SetInt("bgMusicState",(int)bgMusicState);
		BackgroundMusicController.Instance.CheckBGMusciState();
	}

	public void ChangeSoundEffectState() {
		if (soundEffectState == AudioState.turnOn) {
			soundEffectState=AudioState.turnOff;
		}else{
			soundEffectState=AudioState.turnOn;
		}
		PlayerPrefs.SetInt("soundEffectState",(int)soundEffectState);
		AudioController.Instance.CheckSoundEffectState();
	}

	public bool BuyOneGameDot(){
		bool haveEnoughGold = false;
		// Each gameDot costs 30 gold; with too little gold nothing changes and false is returned.
		// Example: 45 gold buys one, leaving 15, but BuyTwoGameDot would fail.
		if (gameGold >= 30) {
			gameDot = gameDot + 1;
			gameGold=gameGold - 30;
			PlayerPrefs.SetInt ("gameGold", gameGold);
			PlayerPrefs.SetInt ("gameDot", gameDot);
			haveEnoughGold=true;
		}
		return haveEnoughGold;
	}

	public bool BuyTwoGameDot(){
		bool haveEnoughGold = false;
		if (gameGold >= 60) {
			gameDot = gameDot + 2;
			gameGold=gameGold - 60;
			PlayerPrefs.SetInt ("gameGold", gameGold);
			PlayerPrefs.SetInt ("gameDot", gameDot);
			haveEnoughGold=true;
		}
		return haveEnoughGold;
	}

	public bool BuyThreeGameDot(){
		bool haveEnoughGold = false;
		if (gameGold >= 90) {
			gameDot = gameDot + 3;
			gameGold=gameGold - 90;
			PlayerPrefs.SetInt ("gameGold", gameGold);
			PlayerPrefs.SetInt ("gameDot", gameDot);
			haveEnoughGold=true;
		}
		return haveEnoughGold;
	}

	public void BuyGameGoldFormAPPStore(){
		gameGold=gameGold + 100;
		PlayerPrefs.SetInt("gameGold",gameGold);
	}

	public void BuyGameGoldFirstBuy(int gold){
		gameGold=gameGold + gold;
		isFisrtBuy = "true";
		PlayerPrefs.SetString ("isFisrtBuy",isFisrtBuy);
		PlayerPrefs.SetInt("gameGold",gameGold);
	}

	public void BuyGameGoldFormMM(int gold){
		gameGold=gameGold + gold;
		PlayerPrefs.SetInt("gameGold",gameGold);
	}

	public void GiveGameGold(){
		gameGold = gameGold + 4;
		PlayerPrefs.SetInt("gameGold",gameGold);
	}

	public void GiveGameGold(int gold){
		gameGold=gameGold + gold;
		PlayerPrefs.SetInt ("gameGold", gameGold);
	}

	public bool UseKey() {
		bool haveEnoughKey = false;
		// Spends one gameDot if any is left; at zero it returns false without writing.
		if (gameDot >= 1) {
			gameDot=gameDot-1;
			PlayerPrefs.SetInt("gameDot",gameDot);
			haveEnoughKey = true;
		}
		return haveEnoughKey;
	}
}
