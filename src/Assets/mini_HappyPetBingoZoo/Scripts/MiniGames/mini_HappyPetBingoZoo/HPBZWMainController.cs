/*
 * Runs a flower-pot catching game of up to ten rounds. Each round, StartGame draws from a fixed
 * pool how many pots fall (1 to 3), and CreateFlowerpot starts iTween drops toward lineObject.
 * Each drop calls back by name into ChangeButtonState when it starts and GameOver when it ends. A
 * catch stops that pot, scores its height above the line, and catching the round's last pot starts
 * the next round. A pot that reaches the line stops play with a warning caption. gameState gates
 * the drop, catch and game-over paths, and buttons change only through the two static events.
 */
using UnityEngine;
using System.Collections;

public class HPBZWMainController : MonoBehaviour {
	
	/// <summary>
	/// Raised whenever the state leaves start; subscribers disable every button.
	/// </summary>
	public delegate void ChangeButtonDisenable();
	public static event ChangeButtonDisenable changeButtonDisenable;
	
	/// <summary>
	/// Raised for one pot's index: true when that pot starts falling, false when it is caught.
	/// </summary>
	public delegate void ChangeButtonEnable(int index,bool enable);
	public static event ChangeButtonEnable changeButtonEnable;

	public GameObject TitleLevelPrefab;
	
	/// <summary>
	/// These arrays and roapArray share indices 0 to 2, matching the red, yellow and blue buttons.
	/// </summary>
	public tk2dSprite[] faceSpriteArray = new tk2dSprite[3];
	public GameObject[] flowerpotArray = new GameObject[3];
	public tk2dSprite[] whiteSlipArray = new tk2dSprite[3];
	
	private GameState gameState;
	
	private CaptionController captionController;
	private PtsController ptsController;
	
	public GameObject lineObject;
	
	private GameObject[] roapArray;
	
	/// <summary>
	/// Pool of per-round pot counts with one entry consumed per round. Four 1s, three 2s and three
	/// 3s cover exactly ten rounds.
	/// </summary>
	private ArrayList flowerpotNumberArray;
	
	private float originalPositionY;
	
	private float originalRoapPosY;
	
	/// <summary>
	/// StartGame decrements this before each round, so it runs from 9 down to 0 during play, and -1
	/// ends the game.
	/// </summary>
	private int totalTime;
	
	/// <summary>
	/// Pots still to catch in the current round; CatchFlowerpot counts it down.
	/// </summary>
	private int flowerpotNumber;
	
	public AudioClip laughClip;
	public AudioClip cryClip;
	public AudioClip dowClip;
	
	void Awake()
	{
		BackgroundMusicController.Instance.ChangePosition();
		originalPositionY = 1100;
		originalRoapPosY = 1420;
		totalTime = 10;
		
		flowerpotNumberArray = new ArrayList();
		flowerpotNumberArray.Add(1);
		flowerpotNumberArray.Add(1);
		flowerpotNumberArray.Add(1);
		flowerpotNumberArray.Add(1);
		flowerpotNumberArray.Add(2);
		flowerpotNumberArray.Add(2);
		flowerpotNumberArray.Add(2);
		flowerpotNumberArray.Add(3);
		flowerpotNumberArray.Add(3);
		flowerpotNumberArray.Add(3);
			
		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		ptsController = GameObject.Find("PtsSprite").GetComponent<PtsController>();
	
		GameObject PauseAndResume = Resources.Load("PauseAndResume") as GameObject;
		Instantiate(PauseAndResume,PauseAndResume.transform.position,Quaternion.identity);
		
		roapArray = new GameObject[3];
		for(int i = 0; i < roapArray.Length ; i++)
		{
			roapArray[i] = GameObject.Find("Roap/roapSprite"+i);
		}
	}
	
	void Start () 
	{
		// Stopping first raises changeButtonDisenable, so no button is live during the ready-go
		// caption.
		ChangeGameState(GameState.stop);
		StartCoroutine(PlayReadyGoAnimation());
	}
	
	IEnumerator PlayReadyGoAnimation()
	{
		captionController.startReadyGo();
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(StartGame());
	}
	
	/// <summary>
	/// Passes level index 11 and the points total to MainController, then loads the shared score
	/// scene.
	/// </summary>
	private void JumpToCalculateScoreScene()
	{
		MainController.GetInstance().currentGameLevel = 11;
		MainController.GetInstance().SetCurrentScore(ptsController.GetNumber());
		Application.LoadLevel("CalculateScoreScene");
	}
	
	
	
	/// <summary>
	/// The first round (totalTime 9) takes the pool's first entry, which is a single pot. Later
	/// rounds remove a random remaining entry. After the tenth round totalTime reaches -1 and the
	/// score scene loads instead.
	/// </summary>
	IEnumerator StartGame()
	{	
		yield return new WaitForSeconds(1f);
		totalTime--;
		
		if(totalTime == 9)
		{
			flowerpotNumber = (int)flowerpotNumberArray[0];
			flowerpotNumberArray.RemoveAt(0);
		}
		else if(totalTime >= 0)
		{
			int temp_random = UnityEngine.Random.Range(0, flowerpotNumberArray.Count);
			flowerpotNumber = (int)flowerpotNumberArray[temp_random];
			flowerpotNumberArray.RemoveAt(temp_random);
		}
		else
		{
			JumpToCalculateScoreScene();
			yield break;
		}
		
		// Undoes the previous round's catch visuals: slips are hidden and unscaled, faces reset to
		// 12_face0, and ropes lifted back to their start height.
		foreach (tk2dSprite temp_whiteSlip in whiteSlipArray)
		{
			temp_whiteSlip.GetComponent<Renderer>().enabled = false;
			temp_whiteSlip.scale = new Vector3(1,1,1);
		}
		foreach(tk2dSprite temp_face in faceSpriteArray)
		{
			temp_face.spriteId = temp_face.GetSpriteIdByName("12_face0");
		}
		for(int i = 0; i < roapArray.Length ; i++)
		{
			roapArray[i].transform.position = new Vector3(roapArray[i].transform.position.x, originalRoapPosY, roapArray[i].transform.position.z); 
		}
		
		ChangeGameState(GameState.start);
		
		CreateFlowerpot();
	}
	
	void CreateFlowerpot()
	{
		for(int i = 0; i < flowerpotArray.Length ; i++)
		{
			GameObject temp_Flowerpot = flowerpotArray[i];
			temp_Flowerpot.GetComponent<Renderer>().enabled = true;
			temp_Flowerpot.transform.position = new Vector3(temp_Flowerpot.transform.position.x, originalPositionY, temp_Flowerpot.transform.position.z);
		}
		
		// Drop time shrinks by 0.18 s per round. totalTime 9 gives 3 - 1*0.18 = 2.82 s, and
		// totalTime 0 gives 3 - 10*0.18 = 1.2 s.
		float temp_Time = 3 - (10-totalTime) *0.18f;
		float temp_olderTime = 0;	
		
		switch(flowerpotNumber)
		{
			case 1:
				int temp_upIndex = UnityEngine.Random.Range(0, 3);
				FlowerPotDowAnimation(temp_upIndex, temp_Time, temp_olderTime);
				break;
				
			case 2:
				int temp_upIndex1 = UnityEngine.Random.Range(0, 3);
				int temp_upIndex2 = UnityEngine.Random.Range(0, 3);
				// Redraws until the second index differs, so two distinct pots fall; the second
				// starts 0.2 to 0.4 s later.
				while(temp_upIndex1 == temp_upIndex2)
				{
					temp_upIndex2 = UnityEngine.Random.Range(0, 3);
				}
				FlowerPotDowAnimation(temp_upIndex1, temp_Time, temp_olderTime);
				FlowerPotDowAnimation(temp_upIndex2, temp_Time, temp_olderTime + UnityEngine.Random.Range(0.2f, 0.4f));
				break;
				
			case 3:
				// Draws all three indices in random order without repeats; the later pots start
				// after growing random delays.
				ArrayList temp_UpIndexArray = new ArrayList();
				temp_UpIndexArray.Add(0);
				temp_UpIndexArray.Add(1);
				temp_UpIndexArray.Add(2);
				
				int random = UnityEngine.Random.Range(0, temp_UpIndexArray.Count);
				int temp_upIndex3 = (int)temp_UpIndexArray[random];
				temp_UpIndexArray.RemoveAt(random);
				random = UnityEngine.Random.Range(0, temp_UpIndexArray.Count);
				int temp_upIndex4 = (int)temp_UpIndexArray[random];
				temp_UpIndexArray.RemoveAt(random);
				int temp_upIndex5 = (int)temp_UpIndexArray[0];
				FlowerPotDowAnimation(temp_upIndex3, temp_Time, temp_olderTime);
				FlowerPotDowAnimation(temp_upIndex4, temp_Time, temp_olderTime + UnityEngine.Random.Range(0.2f, 0.4f));
				FlowerPotDowAnimation(temp_upIndex5, temp_Time, temp_olderTime + UnityEngine.Random.Range(0.4f, 0.6f));
				break;
				
			default:
				break;
		}
	}
	
	
	/// <summary>
	/// Drops one pot to lineObject's height. iTween calls ChangeButtonState(index) on this object
	/// when the move starts, enabling that pot's button, and GameOver(index) when the move ends.
	/// </summary>
	void FlowerPotDowAnimation(int index, float time, float delaytime)
	{
		if(gameState == GameState.stop)
		{
			return;
		}
		GameObject temp_Flowerpot = flowerpotArray[index];
		
		Hashtable temp_Hashtable = new Hashtable();
		temp_Hashtable.Add("easeType",iTween.EaseType.linear);
		temp_Hashtable.Add("NamedValueColor","_SpecColor");
		temp_Hashtable.Add("time",time);
		temp_Hashtable.Add("delay",delaytime);
		temp_Hashtable.Add("lookType","none");
		
		temp_Hashtable.Add("onstart","ChangeButtonState");
		temp_Hashtable.Add("onstartparams",index);
		temp_Hashtable.Add("onstarttarget",gameObject);
		
		temp_Hashtable.Add("oncomplete","GameOver");
		temp_Hashtable.Add("oncompleteparams",index);
		temp_Hashtable.Add("oncompletetarget",gameObject);
		
		Vector3 targetPosition = new Vector3(temp_Flowerpot.transform.position.x,lineObject.transform.position.y,temp_Flowerpot.transform.position.z);
		temp_Hashtable.Add("position",targetPosition);
		
		iTween.MoveTo(temp_Flowerpot,temp_Hashtable);
	}
	
		
	void ChangeButtonState(int index)
	{
		AudioController.Instance.Play(dowClip);
		changeButtonEnable(index,true);
	}
	
	/// <summary>
	/// Reached when a pot finishes its drop uncaught. Stopping the state disables all buttons and
	/// makes later catches and game-over callbacks return early. iTween.Stop() then halts every
	/// running tween, including the other pots.
	/// </summary>
	IEnumerator GameOver(int index)
	{
		if(gameState == GameState.stop)
		{
			yield break;
		}
		AudioController.Instance.Play(cryClip);
		flowerpotArray[index].GetComponent<Renderer>().enabled = false;
		tk2dSprite temp_Sprite = faceSpriteArray[index];
		temp_Sprite.spriteId = temp_Sprite.GetSpriteIdByName("12_face2");
		ChangeGameState(GameState.stop);
		yield return new WaitForSeconds(0.5f);
		captionController.startWarn();
		iTween.Stop();
	}
	
	/// <summary>
	/// Order matters here. The button is disabled, then the pot's tween is stopped so its height
	/// freezes. That height is then read by ShowWhiteSlip, ShowRoap and the score before the round
	/// counter drops.
	/// </summary>
	public void CatchFlowerpot(int index)
	{
		if(gameState == GameState.stop)
		{
			return;
		}
		
		AudioController.Instance.Play(laughClip);
		
		changeButtonEnable(index,false);
		
		print("stop the flowerpot"+ index);
		
		GameObject temp_Flowerpot = flowerpotArray[index];
		
		iTween.Stop(temp_Flowerpot);
		temp_Flowerpot.GetComponent<Renderer>().enabled = false;
		
		ShowWhiteSlip(index);
		ShowRoap(index);
		
		CalculateScoreAndShow(temp_Flowerpot);
		
		tk2dSprite temp_Sprite = faceSpriteArray[index];
		temp_Sprite.spriteId = temp_Sprite.GetSpriteIdByName("12_face1");
		
		
		// Catching the round's last pot starts the next round after StartGame's one-second wait.
		flowerpotNumber -= 1;
		if(flowerpotNumber == 0)
		{
			StartCoroutine(StartGame());
		}
	}
	
	/// <summary>
	/// Stretches the slip to span the gap between the line and the pot. Scale Y is the gap divided
	/// by the slip's bounds height. The slip is then placed with its centre half its bounds height,
	/// as read after the rescale, above the line.
	/// </summary>
	void ShowWhiteSlip(int index)
	{
		tk2dSprite temp_WhiteSlip = whiteSlipArray[index];
		temp_WhiteSlip.GetComponent<Renderer>().enabled = true;
		float scale_Y = (flowerpotArray[index].transform.position.y - lineObject.transform.position.y)/temp_WhiteSlip.GetBounds().size.y;
		temp_WhiteSlip.scale = new Vector3(temp_WhiteSlip.scale.x,scale_Y,temp_WhiteSlip.scale.z);
		temp_WhiteSlip.transform.position = new Vector3(temp_WhiteSlip.transform.position.x,
			lineObject.transform.position.y+temp_WhiteSlip.GetBounds().size.y/2,temp_WhiteSlip.transform.position.z);
	}
	
	void ShowRoap(int index)
	{
		GameObject temp_Roap = roapArray[index];
		GameObject temp_Flowerpot = flowerpotArray[index];
		
		// Puts the rope at the caught pot's height plus the start offset (1420 - 1100 = 320) so it
		// meets the pot. Then it tweens the rope back up to 1420 over 0.5 s.
		temp_Roap.transform.position = new Vector3(temp_Roap.transform.position.x,temp_Flowerpot.transform.position.y+originalRoapPosY-originalPositionY,temp_Roap.transform.position.z);
		
		float targetPosY = originalRoapPosY - temp_Roap.transform.position.y;
		
		Hashtable temp_Hashtable = new Hashtable();
		temp_Hashtable.Add("easeType",iTween.EaseType.linear);
		temp_Hashtable.Add("time",0.5f);
		temp_Hashtable.Add("delay",0);
		temp_Hashtable.Add("lookType","none");
		Vector3 targetPosition = new Vector3(temp_Roap.transform.position.x,temp_Roap.transform.position.y+targetPosY,temp_Roap.transform.position.z);
		temp_Hashtable.Add("position",targetPosition);
		iTween.MoveTo(temp_Roap,temp_Hashtable);
	}
	
	void CalculateScoreAndShow(GameObject tempObject)
	{
		// Scores from the gap above the line. Over 300 scores 1, under 40 scores 10, and otherwise
		// the score is 10 minus whole 30-unit steps. A gap of 100 gives 10 - 3 = 7 (great), and a
		// gap of 40 gives 9.
		float temp_Position = tempObject.transform.position.y - lineObject.transform.position.y;
		
		int currentScore = 0;
		if(temp_Position > 300)
		{
			currentScore = 1;
		}
		else if(temp_Position < 40)
		{
			currentScore = 10;
		}
		else
		{
			currentScore = 10-(int)(temp_Position/30);
		}
		
		ptsController.AddNumber(currentScore);
		
		// The rating popup appears 100 units above where the pot was caught.
		Vector3 temp_Pos = new Vector3(tempObject.transform.position.x,tempObject.transform.position.y+100,tempObject.transform.position.z);
		GameObject titleLevel = (GameObject)Instantiate(TitleLevelPrefab,temp_Pos,Quaternion.identity);
		TitleLevelControlelr titleLevelControlelr = titleLevel.GetComponent<TitleLevelControlelr>();
		
		switch(currentScore)
		{
			case 1:case 2:case 3:
				titleLevelControlelr.InitLevelAndScore("okay",currentScore);
				break;
			case 4:case 5:case 6:
				titleLevelControlelr.InitLevelAndScore("good",currentScore);
				break;
			case 7:case 8:case 9:
				titleLevelControlelr.InitLevelAndScore("great",currentScore);
				break;
			case 10:
				titleLevelControlelr.InitLevelAndScore("perfect",currentScore);
				break;
			default:
				break;
			
		}
	}
	
	/// <summary>
	/// Entering start does not enable buttons. Each button is enabled separately when its pot
	/// begins to fall.
	/// </summary>
	void ChangeGameState(GameState state)
	{
		gameState = state;
		if(state == GameState.start)
		{
		}
		else
		{
			changeButtonDisenable();
		}
	}

}
