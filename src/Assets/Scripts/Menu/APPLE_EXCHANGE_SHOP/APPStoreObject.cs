/*
 * On iPhone only, this shows the coin-exchange sprite, hint and button, and wires the button to an
 * in-app purchase. The tip prefab spawned at purchase time is kept in a field so the success or
 * fail callback can update it. Success also raises the gold total and redraws it.
 */
using UnityEngine;

public class APPStoreObject : MonoBehaviour
{
	private GameObject coinObject;
	private GameObject hintObject;
	private tk2dUIItem exchangeButton;
	private GameObject tips_AppstoreObject;

	void Awake()
	{
		coinObject = GameObject.Find ("APPStoreObject/exchangeCoinSprite4");
		hintObject = GameObject.Find ("APPStoreObject/hintSprite4");
		// All three objects are looked up by hierarchy path in Awake, which runs before both Start
		// and OnEnable use them.
		exchangeButton = GameObject.Find ("APPStoreObject/ExchangeButton3").GetComponent<tk2dUIItem>();
	}

	void Start()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			coinObject.SetActive(true);
			hintObject.SetActive(true);
			exchangeButton.gameObject.SetActive(true);
		}
		else
		{
			coinObject.SetActive(false);
			hintObject.SetActive(false);
			exchangeButton.gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			exchangeButton.OnClick += BuyFromAppStore;
		}
	}
	
	void OnDisable()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			exchangeButton.OnClick -= BuyFromAppStore;
		}
	}
	
	private void BuyFromAppStore()
	{
		tips_AppstoreObject = Instantiate (Resources.Load ("Tips_AppStore")) as GameObject;
		// This object's name and the method names ShowCoin and Fail are handed over as strings, so
		// they must keep matching the real names.
		AppStore.Buy ("coin100", gameObject.name, "ShowCoin", "Fail");
	}

	private void ShowCoin(string state)
	{
		tk2dTextMesh coinNumberText = GameObject.Find ("CoinNumberText").GetComponent<tk2dTextMesh>();
		PlayerPrefsController.Instance.BuyGameGoldFormAPPStore ();
		coinNumberText.text = PlayerPrefsController.Instance.gameGold.ToString ();
		coinNumberText.Commit ();
		// Relies on tips_AppstoreObject having been created by BuyFromAppStore before this
		// callback arrives.
		tips_AppstoreObject.GetComponent<AppStoreHint> ().Success ();
	}

	public void Fail()
	{
		tips_AppstoreObject.GetComponent<AppStoreHint> ().Fail ();
	}
	
	void Update()
	{
	}
}
