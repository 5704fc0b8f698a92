/*
 * Runs a nine-round picture equation. Two cause images plus a result image form an equation taken
 * from levelElementArray, and one of the three is replaced by a question mark. The player picks
 * the missing piece with three buttons. StartGame fills in the sprites, selects the button icon
 * set, enables input and starts the timer. ClickButton stops input and the timer, reveals the
 * chosen image, and then either rates the answer speed and slides in a new equation, or blinks the
 * wrong piece and shows a warning. guessIndex and levelElementIndex carry the round's state from
 * StartGame to ClickButton.
 */
using UnityEngine;
using System.Collections;

public class ZHWZJMMainController : MonoBehaviour {
	public delegate void ChangeButtonEnable(bool isEnable);
	public static event ChangeButtonEnable changeButtonEnable;
	
	public delegate void ChangeButtonGraph (int index);
	public static event ChangeButtonGraph changeButtonGraph;
	
	private TimeController timeController;
	private CaptionController captionController;
	
	private GameState gameState;
	
	private HintController hintController;
	
	private tk2dSprite[] graphSpriteArray;
	
	/// <summary>
	/// In each row, the first two values index causeStringArray and the third indexes
	/// resultStringArray. For example, {0,1,2} is square + circle = copper. Rows come in swapped
	/// pairs with the same result.
	/// </summary>
	private int[,] levelElementArray;
	private string[] causeStringArray;
	private string[] resultStringArray;
	
	private int levelElementIndex;
	/// <summary>
	/// The column (0 to 2) that is hidden behind the question mark this round.
	/// </summary>
	private int guessIndex;
	
	private int totalTime;
	
	//前两个精灵图片作为因，第三个精灵图片作为果
	void Awake () {
		
		// Nine rounds: StartGame decrements first, so rounds run with totalTime 8 down to 0.
		totalTime = 9;
		BackgroundMusicController.Instance.ChangePosition();
		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		timeController = GameObject.Find("TimeSprite").GetComponent<TimeController>();
		
		GameObject PauseButton = Resources.Load("PauseAndResume") as GameObject;
		Instantiate(PauseButton, PauseButton.transform.position, Quaternion.identity);
		
		hintController = GameObject.Find("HintAnimation").GetComponent<HintController>();

		graphSpriteArray = new tk2dSprite[3];
		graphSpriteArray[0] = GameObject.Find("LeftGraphSprite").GetComponent<tk2dSprite>();
		graphSpriteArray[1] = GameObject.Find("RightGraphSprite").GetComponent<tk2dSprite>();
		graphSpriteArray[2] = GameObject.Find("ResultGraphSprite").GetComponent<tk2dSprite>();
		
		causeStringArray = new string[3]{"11_square", "11_circle", "11_triangle"};
		resultStringArray = new string[3]{"11_house", "11_ice", "11_copper"};
		
		//等式组合，判断等式正确错误
		levelElementArray = new int[6, 3]{
			
			{0, 1, 2},
			{1, 0, 2},
			{1, 2, 1},
			{2, 1, 1},
			{0, 2, 0},
			{2, 0, 0}
		};
	}

	//确定开始游戏
	void Start () {
		ChangeGameState(GameState.stop);	
		StartCoroutine(PlayReayGoAnimation());
	}	


	//提示动画，ReadyGo后显示等式并开始游戏
	private IEnumerator PlayReayGoAnimation () {
		// Ready-Go follows 2.5 s after the hint starts. The equation appears 1.5 s later, and the
		// first round starts 0.5 s after that.
		hintController.HintAnimation ();
		yield return new WaitForSeconds (2.5f);
		
		captionController.startReadyGo();
		yield return new WaitForSeconds(1.5f);
		ShowAllGraph();
		yield return new WaitForSeconds(0.5f);
		StartGame();
	}

	//设置新的等式
	private void StartGame() {
	
		totalTime--;

		// The first round always hides the result (guessIndex 2), so the player starts by picking
		// a result image.
		if (totalTime == 8) {
			levelElementIndex = UnityEngine.Random.Range (0, 6);
			Debug.Log ("levelElementIndex" + levelElementIndex);
			tk2dSprite left = graphSpriteArray [0];
			left.spriteId = left.GetSpriteIdByName (causeStringArray [levelElementArray [levelElementIndex, 0]]);
			tk2dSprite right = graphSpriteArray [1];
			right.spriteId = right.GetSpriteIdByName (causeStringArray [levelElementArray [levelElementIndex, 1]]);
			tk2dSprite result = graphSpriteArray [2];
			result.spriteId = result.GetSpriteIdByName ("11_questionMark");
			guessIndex = 2;
					} else if (totalTime >= 0 && totalTime < 8) {
			levelElementIndex = UnityEngine.Random.Range (0, 6);
			Debug.Log ("levelElementIndex" + levelElementIndex);
			tk2dSprite left = graphSpriteArray [0];
			left.spriteId = left.GetSpriteIdByName (causeStringArray [levelElementArray [levelElementIndex, 0]]);
			tk2dSprite right = graphSpriteArray [1];
			right.spriteId = right.GetSpriteIdByName (causeStringArray [levelElementArray [levelElementIndex, 1]]);
			tk2dSprite result = graphSpriteArray [2];
			result.spriteId = result.GetSpriteIdByName (resultStringArray [levelElementArray [levelElementIndex, 2]]);
			// Later rounds hide column 0, 1 or 2 at random, after all three images have been set.
			guessIndex = UnityEngine.Random.Range (0, 3);
			tk2dSprite resultS = graphSpriteArray [guessIndex];
			resultS.spriteId = resultS.GetSpriteIdByName ("11_questionMark");
		}
		// The button icon set is chosen before input is enabled, so the icons shown match the
		// hidden column.
		ChangeButtonIndex();
		ChangeGameState(GameState.start);
		timeController.startTime();
	}

	
	//显示三个等式集合，用于后面的移动动作
	private void ShowAllGraph() {
		GameObject.Find("AddMarkSprite").renderer.enabled = true;
		GameObject.Find("EqualMarkSprite").renderer.enabled = true;
		for(int i = 0; i < graphSpriteArray.Length; i++) {
			graphSpriteArray[i].renderer.enabled = true;
		}
	}
	
	//点击按钮后进行的反应
	public void ClickButton(int index) {
		// A stopped state blocks extra presses between rounds and during feedback.
		if(gameState == GameState.stop) {
			return;
		}
		ChangeGameState(GameState.stop);
		timeController.stopTime();
		tk2dSprite tempSprite = graphSpriteArray[guessIndex];
		// Columns 0 and 1 take cause images and column 2 takes a result image. This matches the
		// icon set ChangeButtonIndex chose, so the revealed image equals the pressed button's
		// icon.
		if(guessIndex == 0 || guessIndex == 1) {
			tempSprite.spriteId = tempSprite.GetSpriteIdByName (causeStringArray[index]);
		} else {
			tempSprite.spriteId = tempSprite.GetSpriteIdByName (resultStringArray[index]);
		}
		// An answer is correct when the button index equals the hidden column's value. For
		// example, with row {1,2,1} and guessIndex 1, the value is 2, so blue is correct.
		if(index == levelElementArray[levelElementIndex, guessIndex]) {
			StartCoroutine(ShowCaptionLevel());
		} else {
			StartCoroutine (ShowWarning(tempSprite));
		}
	}
	
	private IEnumerator ShowWarning(tk2dSprite tempObject) {
		// Eight toggles is an even count, so the wrong image ends visible before the warning
		// appears.
		int showTime = 8;
		while(showTime > 0) {
			tempObject.renderer.enabled = !tempObject.renderer.enabled;
			showTime --;
			yield return new WaitForSeconds(0.1f);
		}
		captionController.startWarn ();
	}

	//根据速度显示评价
	private IEnumerator ShowCaptionLevel() {
		bool isFast = false;
			float waitTime = 1.0f;
			// The last five rounds (totalTime 4 to 0) show a fast caption and wait only 0.3 s.
			if (totalTime < 5) {
				isFast = true;
				waitTime = 0.3f;
			}
			

			MainController mainController = MainController.GetInstance ();
			mainController.currentGameLevel = 10;
			GameData gameData = mainController.gamedata [mainController.currentGameLevel];
			
			// The per-answer thresholds are the level goals divided by 9, using the same bands as
			// the other game.
			if (timeController.durationTime <= (gameData.goal.sGoal) / 9.0f) {
				captionController.startLevel (GameLevel.perfect, isFast);
			} else if (timeController.durationTime > (gameData.goal.sGoal) / 9.0f && timeController.durationTime <= (gameData.goal.bGoal) / 9.0f) {
				captionController.startLevel (GameLevel.great, isFast);
			} else if (timeController.durationTime > (gameData.goal.bGoal) / 9.0f && timeController.durationTime < (gameData.goal.eGoal) / 9.0f) {
				captionController.startLevel (GameLevel.good, isFast);
			} else {
				captionController.startLevel (GameLevel.okay, isFast);
			}
			yield return new WaitForSeconds (waitTime);
			// If rounds remain, the equation slides out and back in. totalTime 0 means the ninth
			// round is done, so the score is stored.
			if (totalTime > 0) {
				HideAllGraphMove ();
			} else if (totalTime == 0) {
				JumpToCalculateScoreScene ();
			}
	}
	//游戏结束，带入分数
	private void JumpToCalculateScoreScene () {
		MainController.GetInstance ().currentGameLevel = 10;
		MainController.GetInstance ().SetCurrentScore (timeController.GetOverallTime ());
		Application.LoadLevel ("CalculateScoreScene");
	}
	
	//移动等式
	private void HideAllGraphMove () {
		GameObject movedGameObject = GameObject.Find("AllGraph");
					Hashtable args = new Hashtable ();
			args.Add ("easeType", iTween.EaseType.linear);
			args.Add ("NamedValueColor", "_SpecColor");
			args.Add ("time", 0.25f);
			args.Add ("delay", 0);
			args.Add ("lookType", "none");
			args.Add ("oncomplete", "ShowAllGraphMove");
			args.Add ("oncompleteparams", movedGameObject);
			args.Add ("oncompletetarget", this.gameObject);
			// This moves AllGraph up 800 units in 0.25 s, then passes it to ShowAllGraphMove.
			Vector3 position = new Vector3 (movedGameObject.transform.position.x, movedGameObject.transform.position.y + 800, movedGameObject.transform.position.z);
			args.Add ("position", position);
			iTween.MoveTo (movedGameObject, args);
	}
	
	//新的等式出现，做移动动画
	private void ShowAllGraphMove(GameObject tempObject) {
		// The object drops 1600 units to sit 800 below its start, then tweens up 800 back to the
		// start in 0.1 s. For example, y 0 goes to 800, then -800, then back to 0. StartGame runs
		// as the tween begins, so the new equation slides in already filled.
		tempObject.transform.position = new Vector3(tempObject.transform.position.x, tempObject.transform.position.y - 800 - 800, tempObject.transform.position.z);
		GameObject movedGameObject = GameObject.Find("AllGraph");
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.linear);
		args.Add("NamedValueColor", "_SpecColor");
		args.Add("time", 0.1f);
		args.Add("delay", 0);
		args.Add("lookType", "none");
		args.Add ("onstart", "StartGame");
		args.Add ("onstarttarget", this.gameObject);
		Vector3 position = new Vector3(movedGameObject.transform.position.x, movedGameObject.transform.position.y + 800, movedGameObject.transform.position.z);
		args.Add("position", position);
		iTween.MoveTo(tempObject, args);
	}
	
	private void ChangeButtonIndex () {
		// Columns 0 and 1 need cause icons and column 2 needs result icons. Any other value leaves
		// the icons unchanged.
		switch(guessIndex) {
		case 0:	
		case 1:
			//按钮显示因的图形
			changeButtonGraph(0);
			break;
		case 2:
			//按钮显示果的图形
			changeButtonGraph(1);
			break;
		default:
			break;
		}
	}
	
	private void ChangeGameState (GameState state) {
		// The state is stored before the buttons are told, so ClickButton's guard already matches
		// their enabled state.
		gameState = state;
		if(state == GameState.start) {
			changeButtonEnable(true);
		} else {
			changeButtonEnable(false);
		}
	}
}
