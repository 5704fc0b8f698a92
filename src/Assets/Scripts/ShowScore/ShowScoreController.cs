/*
 * Drives the score screen after a level. It reads the current level's GameData from the
 * MainController singleton, writes the unit, world score and best score into text meshes, and
 * routes four buttons to scene loads or a share call. Handlers are attached in OnEnable and
 * removed in OnDisable, so they stay paired. Level index 23 gets no next button, and NextLevel
 * also refuses to advance past it.
 */
using UnityEngine;
using System.Collections;

public class ShowScoreController : MonoBehaviour
{
	private GameData gameData;
	private MainController mainController;
	
	public tk2dTextMesh worldScoreText;
	public tk2dTextMesh bestScoreText;
	
	public tk2dUIItem againButton;
	public tk2dUIItem nextButton;
	public tk2dUIItem listButton;
	public tk2dUIItem shareButton;
	
	/// <summary>
	/// Every entry is written in Start, so each slot must be assigned in the inspector.
	/// </summary>
	public tk2dTextMesh[] unitTextArray = new tk2dTextMesh[3];
	
	void Awake()
	{
		BackgroundMusicController.Instance.ChangePosition ();
		mainController = MainController.GetInstance ();
		gameData = mainController.gamedata [mainController.currentGameLevel];
		
		// Level index 23 has no next level here, and NextLevel repeats the same check.
		if (mainController.currentGameLevel == 23)
		{
			nextButton.gameObject.SetActive(false);
		}
		
		// The share button's first child holds its logo, and the sprite is picked by platform:
		// Android, or any other.
		tk2dSlicedSprite shareLogoSprite = shareButton.transform.GetChild (0).gameObject.GetComponent<tk2dSlicedSprite>();
		if (Application.platform == RuntimePlatform.Android)
		{
			shareLogoSprite.spriteId = shareLogoSprite.GetSpriteIdByName("home_weiboShare");
		}
		else
		{
			shareLogoSprite.spriteId = shareLogoSprite.GetSpriteIdByName("home_weixinShare");
		}
	}
	
	void Start ()
	{
		RegisterOpenPlatforms ();
		
		Debug.Log (gameData.unit);
		Debug.Log (gameData.worldScore);
		
		foreach (tk2dTextMesh text in unitTextArray)
		{
			text.text = gameData.unit;
			text.Commit();
		}
		
		// Points are shown as whole numbers by truncation, so 57.8 becomes 57. Any other unit
		// keeps one decimal, so 12.34 shows as 12.3.
		if (gameData.unit == "PTS")
		{
			worldScoreText.text = ((int)gameData.worldScore).ToString ();
			bestScoreText.text = ((int)gameData.bestScore).ToString ();
		}
		else
		{
			worldScoreText.text = gameData.worldScore.ToString ("f1");
			bestScoreText.text = gameData.bestScore.ToString ("f1");
		}
		
		worldScoreText.Commit ();
		bestScoreText.Commit ();
	}
	
	void OnEnable()
	{
		againButton.OnClick += BackToAgain;
		nextButton.OnClick += NextLevel;
		listButton.OnClick += BackToList;
		shareButton.OnClick += ShareEvent;
	}
	
	void OnDisable()
	{
		againButton.OnClick -= BackToAgain;
		nextButton.OnClick -= NextLevel;
		listButton.OnClick -= BackToList;
		shareButton.OnClick -= ShareEvent;
	}
	
	private void BackToAgain()
	{
		Application.LoadLevel("GameNameScene");
		AudioController.Instance.PlayButtonAudio();
	}
	
	private void BackToList()
	{
		Application.LoadLevel("TransitionalScene");
		AudioController.Instance.PlayButtonAudio();
	}
	
	private void NextLevel()
	{
		AudioController.Instance.PlayButtonAudio();
		// The counter never advances past 23; below that, the next index is started through
		// GameNameScene.
		if (mainController.currentGameLevel == 23)
		{
			return;
		}
		mainController.currentGameLevel++;
		Application.LoadLevel("GameNameScene");
	}
	
	private void RegisterOpenPlatforms()
	{
	}
	
	private void UnregisterOpenPlatforms()
	{
	}
	
	private void ShareEvent()
	{
		AudioController.Instance.PlayButtonAudio();
		EasySDK.CallShare("#最强大脑#证明我的脑子比你们好的时候到啦！哈哈哈~想和我比记忆力？反应力？灵活性？想和我一决高下？那就快来挑战我！比我玩的好才能说明你比我牛! 下载地址:https://itunes.apple.com/us/app/zui-qiang-da-nao-shi-shang/id793075216?ls=1&mt=8");
	}
	
	private IEnumerator CaptureAndShare()
	{
		string imagePath = Application.persistentDataPath;
		imagePath += "/screencapture.png";
		
		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
		// Copies the whole screen, from (0,0) to Screen.width by Screen.height, into the texture;
		// this has to come after the end-of-frame wait.
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		byte[] imagebytes = tex.EncodeToPNG();
		
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
		}
	}
	
	void OnDestroy()
	{
	}
	
	void Update ()
	{
		// The Android back key goes to the same scene as the list button.
		if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
		{
			Application.LoadLevel ("TransitionalScene");
		}
	}
}
