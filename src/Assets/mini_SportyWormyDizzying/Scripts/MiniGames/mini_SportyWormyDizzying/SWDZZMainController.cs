/*
 * Runs a memory game of up to eleven rounds. Each round, 1 to 3 animals drawn from a pool are
 * placed inside the Animals group, and the group slides left and back by iTween while the round
 * timer runs. The player presses the button for each animal shown, and ClickButton counts correct
 * presses against animalsNumber. Finding all of them stops the timer and shows a graded caption
 * before the next round. One wrong press stops play with a blinking warning. The final score is
 * the timer's overall time.
 */
using UnityEngine;
using System.Collections;

public class SWDZZMainController : MonoBehaviour {

	/// <summary>
	/// Raised with true on entering start and false otherwise; subscribers switch all three buttons
	/// together.
	/// </summary>
	public delegate void ChangeButtonEnable(bool isEnable);
	public static event ChangeButtonEnable changeButtonEnable;
	
	private TimeController timeController;
	private CaptionController captionController;
	
	private GameState gameState;
	
	private GameObject[] animalsArray;
	
	private GameObject animals;
	
	private GameObject[] animalsBingoArray;
	
	/// <summary>
	/// Per-round animal counts: six 1s, four 2s and one 3, one entry consumed per round across
	/// eleven rounds.
	/// </summary>
	private ArrayList animalsNumberArray;
	
	private GameObject[] boxArray;
	
	private Vector3 animalsOriginalPosition;
	
	private int animalsNumber ;
	
	public AudioClip[] clipArray = new AudioClip[3];
	
	/// <summary>
	/// Duration of each slide, cut by 0.05 s per round: 1.15 s in the first round down to 0.65 s in
	/// the eleventh.
	/// </summary>
	private float animalsMoveTime;
	
	/// <summary>
	/// Correct presses in the current round; the round ends when this equals animalsNumber.
	/// </summary>
	private int clickTime;
	
	/// <summary>
	/// StartGame decrements this first, giving 10 down to 0 during play, and -1 ends the game.
	/// </summary>
	private int totalTime;
	
	void Awake()
	{
		BackgroundMusicController.Instance.ChangePosition();
		totalTime = 11;
		
		animalsNumberArray = new ArrayList();
		animalsNumberArray.Add(1);
		animalsNumberArray.Add(1);
		animalsNumberArray.Add(1);
		animalsNumberArray.Add(1);
		animalsNumberArray.Add(1);
		animalsNumberArray.Add(1);
		animalsNumberArray.Add(2);
		animalsNumberArray.Add(2);
		animalsNumberArray.Add(2);
		animalsNumberArray.Add(2);
		animalsNumberArray.Add(3);
		
		animalsMoveTime = 1.2f;
		
		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
	
		GameObject PauseAndResume = Resources.Load("PauseAndResume") as GameObject;
		Instantiate(PauseAndResume,PauseAndResume.transform.position,Quaternion.identity);
		
		animals = GameObject.Find("Animals");
		// Remembered so each round start and each finish can put the group back where the scene
		// placed it.
		animalsOriginalPosition = animals.transform.position;
		animalsArray = new GameObject[3];
		animalsArray[0] = GameObject.Find("Animals/CatSprite");
		animalsArray[1] = GameObject.Find("Animals/DogSprite");
		animalsArray[2] = GameObject.Find("Animals/RabbitSprite");
		
		animalsBingoArray = new GameObject[3];
		animalsBingoArray[0] = GameObject.Find("CatBingoSprite");
		animalsBingoArray[1] = GameObject.Find("DogBingoSprite");
		animalsBingoArray[2] = GameObject.Find("RabbitBingoSprite");
		
		boxArray = new GameObject[2];
		boxArray[0] = GameObject.Find("LeftBoxSprite");
		boxArray[1] = GameObject.Find("RightBoxSprite");
	}
	
	void Start () {
		ChangeGameState(GameState.stop);
		StartCoroutine(PlayReayGoAnimation());
	}
	
	IEnumerator PlayReayGoAnimation()
	{	
		captionController.startReadyGo();
		yield return new WaitForSeconds(1.5f);
		StartGame();
	}
	
	void StartGame()
	{
		totalTime--;
		
		if(totalTime > 0)
		{
			// The int Range excludes its upper bound, and Count-1 drops the last slot as well. So
			// the final entry, the 3, is never drawn here. It is the only entry left when
			// totalTime reaches 0, which makes the last round always three animals.
			int random = UnityEngine.Random.Range(0, animalsNumberArray.Count-1);
		
			animalsNumber = (int)animalsNumberArray[random];
			animalsNumberArray.RemoveAt(random);
		}
		else if(totalTime == 0)
		{
			animalsNumber = (int)animalsNumberArray[0];
			animalsNumberArray.RemoveAt(0);
		}
		else if(totalTime < 0)
		{
			JumpToCalculateScoreScene();
			return;
		}
		
		foreach(GameObject temp_Box in boxArray)
		{
			temp_Box.GetComponent<Renderer>().enabled = true;	
		}
		
		clickTime = 0;
	
		animalsMoveTime = animalsMoveTime - 0.05f;
		
		// Animals are positioned relative to the group's current position, so the group is reset
		// before CreateAnimals.
		animals.transform.position = animalsOriginalPosition;
		
		CreateAnimals();
		
		timeController.startTime();
		
		ChangeGameState(GameState.start);
	}
	
	/// <summary>
	/// Passes level index 12 and the timer's overall time to MainController as the score.
	/// </summary>
	private void JumpToCalculateScoreScene()
	{
		MainController.GetInstance().currentGameLevel = 12;
		MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
		Application.LoadLevel("CalculateScoreScene");
	}
	
	/// <summary>
	/// Only the drawn animals are made visible, and ClickButton treats visibility as the answer
	/// key. The chosen sprites, children of Animals, are laid out around the group. The group is
	/// then shifted right and slid left, ending at x 0, -100 or -200 for one, two or three animals
	/// (690-690, 790-890, 890-1090).
	/// </summary>
	void CreateAnimals()
	{
		foreach(GameObject temp_Animal in animalsArray)
		{
			temp_Animal.GetComponent<Renderer>().enabled = false;	
		}
		print("2++++++"+animals.transform.position);
		
		switch(animalsNumber)
		{
			case 1:
				int temp_random = UnityEngine.Random.Range(0, animalsArray.Length);
				AudioController.Instance.Play(clipArray[temp_random]);
				animalsArray[temp_random].transform.position = new Vector3(animals.transform.position.x, animals.transform.position.y, animals.transform.position.z);
				animalsArray[temp_random].GetComponent<Renderer>().enabled = true; 
				animals.transform.position = new Vector3(690,animals.transform.position.y,animals.transform.position.z);
				AnimalsMove(690);
				print("show");
				break;
			case 2:
				int temp_random1 = UnityEngine.Random.Range(0, animalsArray.Length);
				AudioController.Instance.Play(clipArray[temp_random1]);
				animalsArray[temp_random1].transform.position = new Vector3(animals.transform.position.x - 100, animals.transform.position.y, animals.transform.position.z);
				animalsArray[temp_random1].GetComponent<Renderer>().enabled = true;
				
				int temp_random2 = UnityEngine.Random.Range(0, animalsArray.Length);
				while(temp_random1 == temp_random2)
				{
					temp_random2 = UnityEngine.Random.Range(0, animalsArray.Length);
				}
				AudioController.Instance.Play(clipArray[temp_random2]);
				animalsArray[temp_random2].transform.position = new Vector3(animals.transform.position.x + 100, animals.transform.position.y, animals.transform.position.z);
				animalsArray[temp_random2].GetComponent<Renderer>().enabled = true; 
				animals.transform.position = new Vector3(790,animals.transform.position.y,animals.transform.position.z);
				AnimalsMove(890);
				break;
			case 3:
				AudioController.Instance.Play(clipArray[0]);
				AudioController.Instance.Play(clipArray[1]);
				AudioController.Instance.Play(clipArray[2]);
				animalsArray[0].transform.position = new Vector3(animals.transform.position.x - 200	, animals.transform.position.y, animals.transform.position.z);
				animalsArray[0].GetComponent<Renderer>().enabled = true; 
				animalsArray[1].transform.position = new Vector3(animals.transform.position.x, animals.transform.position.y, animals.transform.position.z);
				animalsArray[1].GetComponent<Renderer>().enabled = true;
				animalsArray[2].transform.position = new Vector3(animals.transform.position.x + 200, animals.transform.position.y, animals.transform.position.z);
				animalsArray[2].GetComponent<Renderer>().enabled = true; 
				animals.transform.position = new Vector3(890,animals.transform.position.y,animals.transform.position.z);
				AnimalsMove(1090);
				break;
		}
		
	}
	
	/// <summary>
	/// Slides the group left by runDistance over animalsMoveTime. iTween then calls AnimalsMoveBack
	/// with the same distance.
	/// </summary>
	void AnimalsMove(float runDistance)
	{
		Hashtable temp_Hashtable = new Hashtable();
		temp_Hashtable.Add("easeType",iTween.EaseType.linear);
		temp_Hashtable.Add("NamedValueColor","_SpecColor");
		temp_Hashtable.Add("time",animalsMoveTime);
		temp_Hashtable.Add("delay",0);
		temp_Hashtable.Add("lookType","none");
		temp_Hashtable.Add("oncomplete","AnimalsMoveBack");
		temp_Hashtable.Add("oncompleteparams",runDistance);
		temp_Hashtable.Add("oncompletetarget",gameObject);
		Vector3 targetPosition = new Vector3(animals.transform.position.x - runDistance,animals.transform.position.y,animals.transform.position.z);
		temp_Hashtable.Add("position",targetPosition);
		
		iTween.MoveTo(animals,temp_Hashtable);
	}
	/// <summary>
	/// After a one-second pause, slides the group right by the same distance, back to the x where
	/// the slide began.
	/// </summary>
	void AnimalsMoveBack(float runDistance)
	{
		Hashtable temp_Hashtable = new Hashtable();
		temp_Hashtable.Add("easeType",iTween.EaseType.linear);
		temp_Hashtable.Add("NamedValueColor","_SpecColor");
		temp_Hashtable.Add("time",animalsMoveTime);
		temp_Hashtable.Add("delay",1f);
		temp_Hashtable.Add("lookType","none");
		Vector3 targetPosition = new Vector3(animals.transform.position.x + runDistance,animals.transform.position.y,animals.transform.position.z);
		temp_Hashtable.Add("position",targetPosition);
		iTween.MoveTo(animals,temp_Hashtable);
	}
	
	/// <summary>
	/// A press on an animal visible this round counts and pulses its bingo sprite. Any other press
	/// stops the slide, the timer and input, then blinks a warning. The round-complete check runs
	/// after either branch, but a wrong press leaves clickTime unchanged. Because each button
	/// disables itself on press, each visible animal counts at most once.
	/// </summary>
	public void ClickButton(int index)
	{
		if(gameState == GameState.stop)
		{
			return ;
		}
		else if(animalsArray[index].GetComponent<Renderer>().enabled)
		{
			clickTime++;
			ShowAnimalsBingoToBig(index);
		}
		else
		{
			iTween.Stop(animals);
			timeController.stopTime();
			ChangeGameState(GameState.stop);	
			StartCoroutine(ShowWarning(index));
		}
		if(clickTime == animalsNumber)
		{
			iTween.Stop(animals);
			timeController.stopTime();
			ChangeGameState(GameState.stop);
			ShowAnimalsAndLevel();
		}
	}
	
	/// <summary>
	/// Hides both boxes and returns the group to its original position before the rating caption.
	/// </summary>
	private void ShowAnimalsAndLevel()
	{
		foreach(GameObject temp_Box in boxArray)
		{
			temp_Box.GetComponent<Renderer>().enabled = false;	
		}
		animals.transform.position = animalsOriginalPosition;
		StartCoroutine(ShowCaptionLevel());
	}
	
	IEnumerator ShowWarning(int index)
	{
		GameObject temp_Bingo = animalsBingoArray[index];
		temp_Bingo.GetComponent<Renderer>().enabled = true;
		
		// Eight toggles 0.1 s apart, starting from visible, so the sprite blinks for 0.8 s and
		// ends visible before the warning caption.
		int showTime = 8;
		while(showTime > 0)
		{
			temp_Bingo.GetComponent<Renderer>().enabled = !temp_Bingo.GetComponent<Renderer>().enabled;
			showTime --;
			yield return new WaitForSeconds(0.1f);
		}
		captionController.startWarn();
	}
	
	/// <summary>
	/// Pulse chain: scale to 1.2 in 0.05 s, back to 1 in 0.05 s through ShowAnimalsBingoToSmall,
	/// then HideAinmalsBingo hides the sprite 0.2 s later.
	/// </summary>
	void ShowAnimalsBingoToBig(int index )
	{
		GameObject temp_Bingo = animalsBingoArray[index];
		temp_Bingo.GetComponent<Renderer>().enabled = true;
		
		Hashtable temp_Hashtable = new Hashtable();
		temp_Hashtable.Add("easeType",iTween.EaseType.linear);
		temp_Hashtable.Add("NamedValueColor","_SpecColor");
		temp_Hashtable.Add("time",0.05f);
		temp_Hashtable.Add("delay",0);
		temp_Hashtable.Add("lookType","none");
		temp_Hashtable.Add("oncomplete","ShowAnimalsBingoToSmall");
		temp_Hashtable.Add("oncompleteparams",temp_Bingo);
		temp_Hashtable.Add("oncompletetarget",gameObject);
		Vector3 targetScale = new Vector3(1.2f,1.2f,1.2f);
		temp_Hashtable.Add("scale",targetScale);
		
		iTween.ScaleTo(temp_Bingo,temp_Hashtable);
	}
	
	void ShowAnimalsBingoToSmall(GameObject temp_Bingo)
	{
		Hashtable temp_Hashtable = new Hashtable();
		temp_Hashtable.Add("easeType",iTween.EaseType.linear);
		temp_Hashtable.Add("NamedValueColor","_SpecColor");
		temp_Hashtable.Add("time",0.05f);
		temp_Hashtable.Add("delay",0);
		temp_Hashtable.Add("lookType","none");
		temp_Hashtable.Add("oncomplete","HideAinmalsBingo");
		temp_Hashtable.Add("oncompleteparams",temp_Bingo);
		temp_Hashtable.Add("oncompletetarget",gameObject);
		Vector3 targetScale = new Vector3(1,1,1);
		temp_Hashtable.Add("scale",targetScale);
		iTween.ScaleTo(temp_Bingo,temp_Hashtable);
	}
	
	IEnumerator HideAinmalsBingo(GameObject temp_Bingo)
	{
		yield return new WaitForSeconds(0.2f);
		temp_Bingo.GetComponent<Renderer>().enabled = false;
	}
	
	void ChangeGameState(GameState state)
	{
		gameState = state;
		if(state == GameState.start)
		{
			changeButtonEnable(true);
		}
		else
		{
			changeButtonEnable(false);
		}
	}
	
	IEnumerator ShowCaptionLevel()
	{
		yield return new WaitForSeconds(0.5f);		
		
		bool isFast = false;
		float waitTime = 1f;
		
		// The last five rounds (totalTime 4 to 0) use the fast caption and a 0.3 s pause instead
		// of 1 s.
		if(totalTime < 5)
		{
			isFast = true;
			waitTime = 0.3f;
		}
		
		MainController mainController = MainController.GetInstance();
		mainController.currentGameLevel = 12;
		// Each goal is divided by 11, the round count, to grade a single round. With an sGoal of
		// 22, a durationTime of 2 or less is perfect. Times from eGoal/11 upward fall to okay.
		GameData gameData = mainController.gamedata[mainController.currentGameLevel];
		
		if(timeController.durationTime <= gameData.goal.sGoal/11f)
		{
			captionController.startLevel(GameLevel.perfect,isFast);
		}
		else if(timeController.durationTime > gameData.goal.sGoal/11f && timeController.durationTime <= gameData.goal.bGoal/11f)
		{
			captionController.startLevel(GameLevel.great,isFast);
		}
		else if(timeController.durationTime > gameData.goal.bGoal/11f && timeController.durationTime < gameData.goal.eGoal/11f)
		{
			captionController.startLevel(GameLevel.good,isFast);
		}
		else
		{
			captionController.startLevel(GameLevel.okay,isFast);
		}
		
		yield return new WaitForSeconds(waitTime);
		// Chains straight into the next round; after the eleventh round, StartGame loads the score
		// scene.
		StartGame();
	}
	
}
