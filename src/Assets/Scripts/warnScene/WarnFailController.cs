/*
 * Shows the current level's warnText on the warning-failure screen. It offers a retry through
 * GameNameScene or a return to TransitionalScene, and the Android back key does the same as the
 * list button.
 */
using UnityEngine;

public class WarnFailController : MonoBehaviour
{
	public tk2dUIItem retryButton;
	public tk2dUIItem listButton;
	public tk2dTextMesh warnText;
	private MainController mainController;

	void Awake()
	{
		BackgroundMusicController.Instance.ChangePosition ();
		mainController = MainController.GetInstance ();
		GameData gameData = mainController.gamedata [mainController.currentGameLevel];
		warnText.text = gameData.warnText;
		warnText.Commit ();
	}
	
	/// <summary>
	/// Handlers are added here and removed in OnDisable, so re-enabling the screen never subscribes
	/// twice.
	/// </summary>
	void OnEnable()
	{
		retryButton.OnClick += Retry;
		listButton.OnClick += BackToList;
	}
	
	void OnDisable()
	{
		retryButton.OnClick -= Retry;
		listButton.OnClick -= BackToList;
	}
	
	private void Retry()
	{
		Application.LoadLevel("GameNameScene");
		AudioController.Instance.PlayButtonAudio();
	}
	
	private void BackToList()
	{
		Application.LoadLevel ("TransitionalScene");
		AudioController.Instance.PlayButtonAudio();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
		{
			Application.LoadLevel ("TransitionalScene");
		}
	}
}
