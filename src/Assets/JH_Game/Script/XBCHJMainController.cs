/*
 * Runs a stair-climbing game of eight rounds. Each round, InitGame draws a stair count from a
 * fixed pool without repeats, builds that many stairs with a door on the top one, enables the
 * buttons through changeButtonEnable and starts the timer. Every moveAnimate call climbs one step:
 * the first two steps move the boy, and later steps scroll the stairs, floor and background down
 * instead. Landing exactly on the last stair goes through CheckWin, WinAnimation and
 * ShowCaptionLevel and back into InitGame. Stepping past it runs a chain of iTween callbacks that
 * ends in a warning caption.
 */
using UnityEngine;
using System.Collections;
using System;

public class XBCHJMainController : MonoBehaviour
{
	public tk2dSpriteAnimator boyAnimatedSprite;
	public GameObject stairPrefab;
	public GameObject doorPrefab;
	public GameObject bagPrefab;
	public tk2dSprite bgSprite;
	public tk2dSprite floorSprite;
	private GameState gameState;
	private tk2dSprite stairReferenceSprite;
	
	private TimeController timeController;
	private CaptionController captionController;
	
	private int stairNumber;
	private int moveNumber;
	
	
	private Vector3 boyOriginalPos;
	private Vector3 floorOriginalPos;
	private Vector3 bgOriginalPos;
	private tk2dSprite doorSprite;
	
	//all stair number array
	private ArrayList stairNumberArray;
	/// <summary>
	/// Counts the rounds still to play. It starts at 8, matching the eight pool entries, and
	/// InitGame decrements it once per round.
	/// </summary>
	private int totalTime;
	
	//action when moving 
	private bool startMove;
	
	/// <summary>
	/// CheckWin sets this to true, and an overstep during CheckWin's 0.3 s wait clears it, so an
	/// extra press just after reaching the top turns the win into a fall.
	/// </summary>
	private bool willWin;
	
	public AudioClip doorClip;
	public AudioClip fallClip;

	
	/// <summary>
	/// InitGame raises this with true, and every ChangeGameState call with stop raises it with
	/// false.
	/// </summary>
	public static event ChangeButtonEnable changeButtonEnable;
	public delegate void ChangeButtonEnable(bool isEnable);
	
	void Awake() {
		Debug.Log ("awake ++++++");
		BackgroundMusicController.Instance.ChangePosition();
		totalTime = 8;
		stairNumberArray = new ArrayList();
		stairNumberArray.Add(1);
		stairNumberArray.Add(3);
		stairNumberArray.Add(4);
		stairNumberArray.Add(5);
		stairNumberArray.Add(8);
		stairNumberArray.Add(9);
		stairNumberArray.Add(10);
		stairNumberArray.Add(20);
		
		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
		
		
		GameObject pauseAndResume = Resources.Load ("PauseAndResume") as GameObject;
		pauseAndResume = Instantiate(pauseAndResume, pauseAndResume.transform.position, Quaternion.identity) as GameObject;
		
	}
	
	// Use this for initialization
	void Start () {
		stairReferenceSprite = stairPrefab.GetComponent<tk2dSprite>();
		boyOriginalPos = boyAnimatedSprite.transform.position;
		floorOriginalPos = floorSprite.transform.position;
		bgOriginalPos = bgSprite.transform.position;
		
		// The stop state also disables the buttons, and moveAnimate ignores calls in this state
		// until InitGame starts a round.
		ChangeGameState(GameState.stop);
		
		// A best grade of "n" shows the finger hint instead of starting the ready-go countdown.
		if (MainController.GetInstance ().gamedata [MainController.GetInstance ().currentGameLevel].bestGrade == "n") {
			
			GameObject FingerHintPrefab = Resources.Load ("FingerHintPrefab") as GameObject;
			GameObject fingerHintInstance = 
				Instantiate (FingerHintPrefab, FingerHintPrefab.transform.position, Quaternion.identity) as GameObject;
			FingerHintController	fingerHintController = fingerHintInstance.GetComponent<FingerHintController> ();
			fingerHintController.Play (2);
	
		}	
		else {
			StartCoroutine(PlayReadyGoAnimation());
		}
		

	}
	
	/// <summary>
	/// On the hint path Start does not run the countdown, so this call is what begins the first
	/// round there.
	/// </summary>
	public void DestoryFingerHint(){
		StartCoroutine(PlayReadyGoAnimation());
	}
	
	IEnumerator PlayReadyGoAnimation()
	{
		captionController.startReadyGo();
		
		yield return new WaitForSeconds (1.5f);
		
		InitGame ();
	}
	
	private void InitGame() {
		Debug.Log ("InitGame+++++++");
		// With more than one round left, a random entry is taken and removed from the pool. With
		// one round left, the single remaining entry is used. At zero, all eight rounds have been
		// played and the score scene loads instead; for example, the ninth call sees totalTime 0
		// and returns.
		if (totalTime > 1) {
			int index = UnityEngine.Random.Range(0, stairNumberArray.Count);
			stairNumber = (int)stairNumberArray[index];
			stairNumberArray.RemoveAt(index);
		}
		else if (totalTime == 1) {
			stairNumber = (int)stairNumberArray[0];
			stairNumberArray.RemoveAt(0);
		}
		else {
			//ends of 8 times.
			Debug.Log("game Total time over top 8 time");
			JumpToCalculateScoreScene();
			return;
		}
		
		
		totalTime --;
		
		changeButtonEnable(true);
		timeController.startTime();
		
		// The old stairs are found and destroyed before the new ones are instantiated, so the tag
		// search cannot pick up this round's stairs.
		DestoryStairs();
	
		
		//initalize boy 
		moveNumber = 0;
		// The sprite, rotation and positions are reset here because the win and fall animations
		// change them.
		tk2dSprite tempSprite = boyAnimatedSprite.GetComponentInChildren<tk2dSprite>();
		tempSprite.spriteId = tempSprite.GetSpriteIdByName("04_boy");
		boyAnimatedSprite.transform.rotation = Quaternion.identity;
		
		boyAnimatedSprite.transform.position = boyOriginalPos;
		floorSprite.transform.position = floorOriginalPos;
		bgSprite.transform.position = bgOriginalPos;
		
		startMove = false;
		
		//start game
		ChangeGameState(GameState.start);
		
		// Stair i sits i stair widths right and i stair heights up from the prefab position. For
		// example, with 5 stairs, stairs 0 to 3 step diagonally, while stair 4 is shifted a
		// further half width and doubled in x so the door can stand on it.
		for (int i = 0; i < stairNumber; ++i) {
			GameObject stair = Instantiate(stairPrefab, stairPrefab.transform.position, Quaternion.identity) as GameObject;
			tk2dSprite stairSprite = stair.GetComponent<tk2dSprite>();
			
			if (i < stairNumber - 1) {
	 			Vector3 temp = new Vector3(stairSprite.transform.position.x + i * stairSprite.GetBounds().size.x , stairSprite.transform.position.y + i *stairSprite.GetBounds().size.y, stairSprite.transform.position.z);
				stairSprite.transform.position = temp;	
			}
			else {
				Vector3 temp = new Vector3(stairSprite.transform.position.x + i * stairSprite.GetBounds().size.x + stairSprite.GetBounds().size.x / 2, stairSprite.transform.position.y + i * stairSprite.GetBounds().size.y, stairSprite.transform.position.z);
				stairSprite.transform.position = temp;
				stairSprite.scale = new Vector3(2, 1, 1);
				GameObject door = Instantiate(doorPrefab, doorPrefab.transform.position, Quaternion.identity) as GameObject;
				doorSprite = door.GetComponent<tk2dSprite>();
				// The door takes the last stair's x and sits one stair height plus half the door
				// height above that stair.
				Vector3 doorTemp = new Vector3(temp.x, temp.y + stairSprite.GetBounds().size.y + doorSprite.GetBounds().size.y / 2, temp.z);
				doorSprite.transform.position = doorTemp;
			}
		
		}
	}
	
	/// <summary>
	/// Level index 3 is set before the score is stored, the same index ShowCaptionLevel uses.
	/// </summary>
	private void JumpToCalculateScoreScene() {
		MainController.GetInstance().currentGameLevel = 3;
		MainController.GetInstance().SetCurrentScore(timeController.GetOverallTime());
		Application.LoadLevel("CalculateScoreScene");
	}
	
	
	/// <summary>
	/// Calls are ignored in the stop state. Index 0 plays leftMove and any other value plays
	/// rightMove. temp is one stair step up and to the right of the boy's current position.
	/// </summary>
	public void moveAnimate(int index) {
		if (gameState == GameState.stop) {
			return;
		}
		
		moveNumber ++;
		//animation	
		if (index == 0) {
			boyAnimatedSprite.Play("leftMove");
		}
		else {
			boyAnimatedSprite.Play("rightMove");
		}
		
		
		Vector3 temp = new Vector3(boyAnimatedSprite.transform.position.x + stairReferenceSprite.GetBounds().size.x, boyAnimatedSprite.transform.position.y + stairReferenceSprite.GetBounds().size.y, boyAnimatedSprite.transform.position.z);
		// startMove is true while a Moved or StairMoved coroutine is still waiting. That coroutine
		// is stopped and its effect applied at once, so rapid presses never lose a step; stopping
		// by name works because both were started by name.
		if (startMove) {
			
			StopCoroutine("Moved");
			StopCoroutine("StairMoved");
			
			startMove = false;
			
			// For moves 1 and 2 with a step pending, the boy is snapped to the pending target and
			// then animated one further step from there.
			if (moveNumber < 3) {
				boyAnimatedSprite.transform.position = temp;
				Vector3 upVector = new Vector3(boyAnimatedSprite.transform.position.x + stairReferenceSprite.GetBounds().size.x, boyAnimatedSprite.transform.position.y + stairReferenceSprite.GetBounds().size.y, boyAnimatedSprite.transform.position.z);
				
				// moveNumber equal to stairNumber means the boy has reached the top: the timer
				// stops and CheckWin decides the result. Above stairNumber the boy has stepped
				// off, so the state stops and he falls.
				if (moveNumber <= stairNumber) {
					StartCoroutine("Moved", upVector);
					if (moveNumber == stairNumber) {
						timeController.stopTime();
						StartCoroutine(CheckWin());	
					}
					
				}
				else {
					ChangeGameState(GameState.stop);
					
					timeController.stopTime();
					
					Debug.Log("willWin be false");
					willWin = false;
					
					DownWater();
				}
				
				return;
			}
			else if (moveNumber >= 3) {
				// At move 3 the pending coroutine was Moved, so the boy is snapped one step.
				// Beyond move 3 it was StairMoved, so the scroll it would have done is applied
				// now.
				if (moveNumber == 3) {
				Vector3 onceMove = new Vector3(boyAnimatedSprite.transform.position.x + stairReferenceSprite.GetBounds().size.x, boyAnimatedSprite.transform.position.y + stairReferenceSprite.GetBounds().size.y, boyAnimatedSprite.transform.position.z);
					boyAnimatedSprite.transform.position = onceMove;
				}
				else {
					AllStairDown();
				}
	
				
				
				if (moveNumber <= stairNumber) {
					StartCoroutine("StairMoved");
					if (moveNumber == stairNumber) {
						timeController.stopTime();
						StartCoroutine(CheckWin());	
					}
				}
				else {
					ChangeGameState(GameState.stop);
					
					timeController.stopTime();
					
					Debug.Log("willWin be false");
					willWin = false;
					
					DownWater();
				}
				
				return;
			}
		}
		
		
		
		// With no step pending, the first two moves walk the boy up, and from the third move on
		// the stairs scroll under him. For example, with 4 stairs, moves 1 and 2 move the boy,
		// moves 3 and 4 scroll the stairs, and move 4 starts CheckWin. A fifth press inside its
		// 0.3 s wait causes a fall.
		if (moveNumber < 3) {
			if (moveNumber <= stairNumber) {
				StartCoroutine("Moved", temp);
				
				if (moveNumber == stairNumber) {
					timeController.stopTime();
					StartCoroutine(CheckWin());	
				}
				
			}
			else {
				ChangeGameState(GameState.stop);
				
				timeController.stopTime();
				
				Debug.Log("willWin be false");
				willWin = false;
				
				DownWater();
			}
		}
		else if (moveNumber >= 3) {
			
			
			if (moveNumber <= stairNumber) {
				StartCoroutine("StairMoved");
				
				if (moveNumber == stairNumber) {
					timeController.stopTime();
					StartCoroutine(CheckWin());	
				}
			}
			else {
				ChangeGameState(GameState.stop);
				
				timeController.stopTime();
				
				Debug.Log("willWin be false");
				willWin = false;
				
				DownWater();
			}
		}
		
		
	}
	
	private void DestoryStairs() {
		GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("stair");
		foreach (GameObject go in gos){
			Destroy(go);
		} 
	}
	
	/// <summary>
	/// startMove stays set for the 0.2 s delay so that moveAnimate can cut the step short.
	/// </summary>
	IEnumerator Moved(Vector3 position) {
				
		startMove = true;
		yield return new  WaitForSeconds (0.2f);
		boyAnimatedSprite.transform.position = position;
		startMove = false;
	}
	
	IEnumerator StairMoved() {
		startMove = true;
		yield return new WaitForSeconds (0.2f);
		AllStairDown();
		startMove = false;
		
	}
	
	/// <summary>
	/// Shifts every tagged stair and the floor back by one stair step and moves the background down
	/// 2 units, which makes the boy appear to climb. The floor's new vector is built without z, so
	/// its z becomes 0.
	/// </summary>
	private void AllStairDown() {
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("stair");
		foreach (GameObject go in gos) {
			Vector3 temp = new Vector3(go.transform.position.x - stairReferenceSprite.GetBounds().size.x, go.transform.position.y - stairReferenceSprite.GetBounds().size.y, go.transform.position.z);
			go.transform.position = temp;
		}
		
		bgSprite.transform.position = new Vector3(bgSprite.transform.position.x, bgSprite.transform.position.y - 2, bgSprite.transform.position.z);
		floorSprite.transform.position = new Vector3(floorSprite.transform.position.x - stairReferenceSprite.GetBounds().size.x,  floorSprite.transform.position.y- stairReferenceSprite.GetBounds().size.y);
	}
	
	/// <summary>
	/// Only if willWin survives the wait is the state stopped and the win played.
	/// </summary>
	IEnumerator CheckWin() {
		
		willWin = true;
		Debug.Log("jin lai jian cha shi fou sheng li");
		
		yield return new WaitForSeconds (0.3f);
		if (willWin) {
			Debug.Log("ying le a ");
			AudioController.Instance.Play(doorClip);
			ChangeGameState(GameState.stop);
			StartCoroutine(WinAnimation());
		}
		else if (!willWin) {
			Debug.Log("shu le a ");
		}
	}
	
	private void DownWater() {
		AudioController.Instance.Play(fallClip);
		
		RotateAnimate();
	}
	
	private void ChangeGameState(GameState state) {
		gameState = state;
		
		if (state == GameState.stop) {
			changeButtonEnable(false);
		}
	}
	
	/// <summary>
	/// The boy steps one stair width right onto the door while the door sprite switches to the open
	/// door.
	/// </summary>
	IEnumerator WinAnimation() {
		boyAnimatedSprite.transform.position = new Vector3(boyAnimatedSprite.transform.position.x + stairReferenceSprite.GetBounds().size.x, boyAnimatedSprite.transform.position.y, boyAnimatedSprite.transform.position.z);
		boyAnimatedSprite.Play("win");
		doorSprite.spriteId = doorSprite.GetSpriteIdByName("04_openDoor");
		
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine(ShowCaptionLevel());
	}
	
	/// <summary>
	/// This tween's oncomplete calls AnimationEnd on this component with the boy object, which then
	/// calls BagFly, which then calls GameOver. The boy here is found by name, not through
	/// boyAnimatedSprite.
	/// </summary>
	private void RotateAnimate() {
		GameObject boyGameObject = GameObject.Find("boyAnimationSprite");
	
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.easeInExpo);
		args.Add("time", 0.1f);
		args.Add("NamedValueColor", "_SpecColor"); // Default Value
		args.Add("delay", 0f);
		args.Add("lookType", "none");
		
		args.Add ("oncomplete", "AnimationEnd");
		args.Add("oncompleteparams", boyGameObject);
		args.Add ("oncompletetarget", gameObject);
		
		Vector3 temp = new Vector3(boyAnimatedSprite.transform.position.x + stairReferenceSprite.GetBounds().size.x * 4, boyAnimatedSprite.transform.position.y - stairReferenceSprite.GetBounds().size.y, boyAnimatedSprite.transform.position.z);
		
		args.Add("rotation", new Vector3(boyAnimatedSprite.transform.rotation.x, boyAnimatedSprite.transform.rotation.y,
		                            	 boyAnimatedSprite.transform.rotation.z - 50));
		
		iTween.MoveTo(boyGameObject, temp, 0.1f);
		iTween.RotateTo(boyGameObject, args);
	}
	
	/// <summary>
	/// Drops the boy 400 units over 0.2 s. The target vector has no z, so z becomes 0.
	/// </summary>
	private void AnimationEnd(GameObject objectTemp) {
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.linear);
		args.Add("time", 0.2f);
		args.Add("NamedValueColor", "_SpecColor"); // Default Value
		args.Add("delay", 0f);
		args.Add("lookType", "none");
		args.Add ("oncomplete", "BagFly");
		args.Add("oncompleteparams", objectTemp);
		args.Add ("oncompletetarget", gameObject);
		
		
		Vector3 temp = new Vector3(objectTemp.transform.position.x, objectTemp.transform.position.y - 400);
		args.Add("position", temp);
		
		iTween.MoveTo(objectTemp, args);
	}
	
	/// <summary>
	/// Spawns a bag where the boy fell, then raises it 320 units while turning it to a z rotation
	/// of 540 over 0.4 s. GameOver receives the bag when the move ends.
	/// </summary>
	private void BagFly(GameObject objectTemp) {
		GameObject bag = Instantiate(bagPrefab, objectTemp.transform.position, Quaternion.identity) as GameObject;
		
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.easeInOutBack);
		args.Add("time", 0.4f);
		args.Add("NamedValueColor", "_SpecColor"); // Default Value
		args.Add("delay", 0f);
		args.Add("lookType", "none");
		args.Add ("oncomplete", "GameOver");
		args.Add("oncompleteparams", bag);
		args.Add ("oncompletetarget", gameObject);
		
		Vector3 temp = new Vector3(bag.transform.position.x, bag.transform.position.y + 320, bagPrefab.transform.position.z);
		args.Add("position", temp);
		
		iTween.MoveTo(bag, args);
		
		
		Hashtable args2 = new Hashtable();
		args2.Add("easeType", iTween.EaseType.linear);
		args2.Add("time", 0.4f);
		args2.Add("NamedValueColor", "_SpecColor"); // Default Value
		args2.Add("delay", 0f);
		args2.Add("lookType", "none");
		args2.Add("rotation", new Vector3(bag.transform.rotation.x, bag.transform.rotation.y, 540));
		
		iTween.RotateTo(bag, args2);
	}
	
	/// <summary>
	/// The fall chain ends here with the warning caption, and this chain does not call InitGame.
	/// </summary>
	private void GameOver(GameObject objectTemp) {
		Destroy(objectTemp);
		
		captionController.startWarn();
	}
	
	IEnumerator ShowCaptionLevel()
	{	
		// totalTime below 5 means at least four rounds have started, so later captions use fast
		// mode and a 0.3 s pause instead of 1 s.
		bool isFast = false;
		float waitTime = 1;
		if (totalTime < 5) {
			isFast = true;
			waitTime = 0.3f;
		}
		
		MainController mainController = MainController.GetInstance();
		mainController.currentGameLevel = 3;
		GameData gameData = mainController.gamedata[mainController.currentGameLevel];
		
		float temp_time = timeController.durationTime;
		// The goals are scaled by stair count: with sGoal 60 and 5 stairs, the perfect limit is
		// 60/60 × 5 = 5, so a duration of 5 or less counts as perfect. Great and good follow with
		// bGoal and eGoal. A time exactly at the eGoal limit falls to okay, because that test is
		// strict.
		if (temp_time <= gameData.goal.sGoal/60f * stairNumber)
		{
			captionController.startLevel(GameLevel.perfect,isFast);
		}
		else if (temp_time > gameData.goal.sGoal/60f * stairNumber && temp_time <= gameData.goal.bGoal/60f * stairNumber)
		{
			captionController.startLevel(GameLevel.great,isFast);
		}
		else if (temp_time > gameData.goal.bGoal/60f * stairNumber && temp_time < gameData.goal.eGoal/60f * stairNumber)
		{
			captionController.startLevel(GameLevel.good,isFast);
		}
		else
		{
			captionController.startLevel(GameLevel.okay,isFast);
		}
		yield return new WaitForSeconds (waitTime);
		// Starts the next round, or loads the score scene once all rounds have been played.
		InitGame ();
	}
}
