/*
 * Animates the level-complete grade meter. It reads the level's unit and six goals, picks the
 * first grade the score reaches, and tweens a pointer and the score label to that grade's marker;
 * marker 6 means fail. Each frame, Update counts the shown score up, lights the marker the pointer
 * is passing, and lets taps raise the time scale. When the pointer tween ends, LoadShowScoreScene
 * records the result and loads the fail scene or the score scene.
 */
using UnityEngine;
using System.Collections;


public class CalculateScore : MonoBehaviour
{
	public GameObject GardeBG;
	public GameObject scoreObject;
	public GameObject gradePointer;
	public GameObject shadeObject;
	public GameObject coinObject;

	private ScoreState scoreState;

	private tk2dTextMesh scoreText;

	public tk2dSprite gradeSprite;
	/// <summary>
	/// Played in reverse of marker order: marker i plays entry Length-1-i, so marker 0 plays entry
	/// 6.
	/// </summary>
	public AudioClip[] scoreGradeAudioArray = new AudioClip[7];
	private GameData gameDate;
	private string unit;
	private float[] goalArray;
	private MainController mainController;

	private float gameScore;
	private Vector3[] allGoalPostion;
	private Vector3 moveToPostion;
	private float animationTime;

	public AudioClip highScore1;
	public AudioClip highScore2;
	public AudioClip nomalScore;
	public AudioClip downCoin;
	/// <summary>
	/// Index of the marker last lit; Update reacts only when the pointer reaches a different one.
	/// </summary>
	private int passGrade = 0;

	private bool isFast;

	void Start ()
	{
		passGrade = 0;
		gameScore = 0;
		animationTime = 2;
		isFast = true;

		allGoalPostion = new Vector3[7];

		for(int i = 0; i < 7; i++)
		{
			allGoalPostion[i] = GameObject.Find("GardeBG/Sprite"+i).transform.position;
		}
		scoreText = scoreObject.GetComponent<tk2dTextMesh> ();
		// Places the label 100 units left of marker 5 and 150 units above marker 6.
		scoreText.transform.position = new Vector3 (allGoalPostion [5].x - 100, allGoalPostion [6].y + 150, scoreText.transform.position.z);

		getGameDate ();

		if(unit == "S")
		{
			GetAnimationTimeByTime();
		}
		else
		{
			GetAnimationTimeByPTS();
		}

		gamePointerAnimation ();
	}

	void getGameDate()
	{
		mainController = MainController.GetInstance ();
		gameDate = mainController.gamedata [mainController.currentGameLevel];
		unit = gameDate.unit;
		
		// Ordered from best to worst: the S, A, B, C, D and E goals sit at indices 0 to 5,
		// matching markers 0 to 5.
		goalArray = new float[6];
		goalArray [0] = gameDate.goal.sGoal;
		goalArray [1] = gameDate.goal.aGoal;
		goalArray [2] = gameDate.goal.bGoal;
		goalArray [3] = gameDate.goal.cGoal;
		goalArray [4] = gameDate.goal.dGoal;
		goalArray [5] = gameDate.goal.eGoal;
	}

	void GetAnimationTimeByTime()
	{
		bool isLESS = false;
		// If the S goal is larger than the E goal, higher times rank better (score >= goal);
		// otherwise lower times rank better (score <= goal). With goals 10, 20, 30, 40, 50, 60 and
		// a time of 25, index 2 is the first match, giving getN and 2 + (6-2)*0.5 = 4 seconds.
		if (goalArray [0] > goalArray [5])
		{
			isLESS = true;
		}
		if(isLESS)
		{
			for(int i = 0;i < 6 ;i++)
			{
				float goalScore = goalArray[i];
				if( mainController.currentScore >= goalScore )
				{
					if( i == 0 )
					{
						scoreState = ScoreState.getS;
					}
					else
					{
						scoreState = ScoreState.getN;
					}
					
					animationTime = (6-i) * 0.5f + animationTime;
					
					moveToPostion = allGoalPostion[i];
					
					return;
				}
			}
		} 
		else 
		{
			for(int i = 0;i < 6 ;i++)
			{
				float goalScore = goalArray[i];
				if( mainController.currentScore <= goalScore )
				{
					if( i == 0 )
					{
						scoreState = ScoreState.getS;
					}
					else
					{
						scoreState = ScoreState.getN;
					}
					
					animationTime = (6-i) * 0.5f + animationTime;
					
					moveToPostion = allGoalPostion[i];
					
					return;
				}
			}
		}

		scoreState = ScoreState.getF;
		moveToPostion = allGoalPostion[6];

	}

	void GetAnimationTimeByPTS()
	{
		// The scan returns at the first goal reached, so goals listed from highest to lowest give
		// the best grade. With goals 100, 80, 60, 40, 20, 10 and 70 points, index 2 matches, and
		// the time is 4 seconds.
		for(int i = 0;i < 6 ;i++)
		{
			float goalScore = goalArray[i];
			if( mainController.currentScore >= goalScore )
			{
				if( i == 0 )
				{
					scoreState = ScoreState.getS;
				}
				else
				{
					scoreState = ScoreState.getN;
				}
				
				animationTime = (6-i) * 0.5f + animationTime;
				
				moveToPostion = allGoalPostion[i];
				
				return;
			}
		}
		scoreState = ScoreState.getF;
		moveToPostion = allGoalPostion[6];
	}

	void gamePointerAnimation()
	{
		Vector3 moveToPostio=new Vector3(moveToPostion.x,moveToPostion.y,gradePointer.transform.position.z);
		Vector3 scoreObjectMoveToPos=new Vector3(moveToPostion.x - 50,moveToPostion.y + 100,moveToPostion.z);
		Hashtable pointerArgs = new Hashtable();
		pointerArgs.Add("easeType", iTween.EaseType.easeOutSine);
		pointerArgs.Add("time", animationTime);
		pointerArgs.Add("NamedValueColor", "_SpecColor");
		pointerArgs.Add("delay", 0f);
		pointerArgs.Add("lookType", "none");
		// iTween calls LoadShowScoreScene on this object by name when the pointer arrives, which
		// ends the tap speed-up phase.
		pointerArgs.Add("oncomplete", "LoadShowScoreScene");
		pointerArgs.Add("oncompletetarget", this.gameObject);
		pointerArgs.Add("position", moveToPostio);
		
		iTween.MoveTo(gradePointer,pointerArgs);

		Hashtable scoreObjectArgs = new Hashtable();
		scoreObjectArgs.Add("easeType", iTween.EaseType.easeInOutCubic);
		scoreObjectArgs.Add("time", animationTime);
		scoreObjectArgs.Add("NamedValueColor", "_SpecColor");
		scoreObjectArgs.Add("delay", 0f);
		scoreObjectArgs.Add("lookType", "none");
		scoreObjectArgs.Add("position", scoreObjectMoveToPos);
		
		iTween.MoveTo(scoreObject,scoreObjectArgs);
	}

	IEnumerator LoadShowScoreScene()
	{
		isFast = false;
		// Resets any tap speed-up before the waits below, because WaitForSeconds runs on scaled
		// time.
		Time.timeScale = 1.0f;
		if(scoreState == ScoreState.getF)
		{
			yield return new WaitForSeconds(0.3f);
			AnalyUserData.Instance.CountFailLevel(mainController.currentGameLevel+1);
			Application.LoadLevel("FailScene");
		}
		else
		{		
			AnalyUserData.Instance.CountFinishLevel(mainController.currentGameLevel+1);
			// Any grade that isn't a fail unlocks the next level; only S also gives gold and drops
			// the coin sprite into the grade badge.
			MainController.GetInstance().SetNextLevelUnlock();
			if(scoreState == ScoreState.getS)
			{
				PlayerPrefsController.Instance.GiveGameGold();
				coinObject.renderer.enabled = true;
				coinObject.transform.parent = gradeSprite.transform;
				iTween.MoveAdd(coinObject, new Vector3(0,-300,0), 0.5f);
				AudioController.Instance.Play(downCoin);
			}

			//超过最高记录了
			if(mainController.isNewRecord)
			{
				AudioController.Instance.Play(highScore1);
				AudioController.Instance.Play(highScore2);
				GameObject HighScorePrefab = Resources.Load("HighScorePrefab") as GameObject;
				Instantiate (HighScorePrefab, HighScorePrefab.transform.position, Quaternion.identity);
				yield return new WaitForSeconds(2f);
			}
			else
			{	
				AudioController.Instance.Play(nomalScore);
				yield return new WaitForSeconds(3f);
			}
			
			// Slides the meter up and the grade sprite down by 500 over 0.3 seconds, then waits
			// just as long before loading the score scene.
			iTween.MoveTo(GardeBG, new Vector3(GardeBG.transform.position.x, GardeBG.transform.position.y+500, GardeBG.transform.position.z), 0.3f);
			iTween.MoveAdd(gradeSprite.gameObject, new Vector3(0,-500,0), 0.3f);
			yield return new WaitForSeconds(0.3f);
			Application.LoadLevel ("ShowSocreScene");
		}
	}
	
	void Update ()
	{
		// Adds currentScore / (0.8 * animationTime) per second, so the count reaches the score in
		// about 80% of the tween time. For example, a score of 50 with a 4-second time adds 15.625
		// per second.
		if(gameScore <= mainController.currentScore)
		{
			gameScore = gameScore + mainController.currentScore * Time.deltaTime / (animationTime * 0.8f);
			if(unit == "S")
			{
				scoreText.text = gameScore.ToString("f2") + " S";
			}
			else
			{
				scoreText.text = ((int)gameScore).ToString("d2") + " PTS";
			}
			scoreText.Commit ();
		}

		// Scans markers from 6 down to 0 for one within 15 units of the pointer's x; the first hit
		// stops the scan.
		for(int i=allGoalPostion.Length-1;i>=0;i--)
		{
			Debug.Log ("show" + i);
			if(gradePointer.transform.position.x > allGoalPostion[i].x - 15)
			{
				if(gradePointer.transform.position.x < allGoalPostion[i].x + 15)
				{
					if(passGrade != i)
					{
						Debug.Log ("sprite" + i);
						AudioController.Instance.Play(scoreGradeAudioArray[scoreGradeAudioArray.Length-i-1]);
						tk2dSprite chipSprite = GameObject.Find ("GardeBG/Sprite" + i).GetComponent<tk2dSprite>();
						chipSprite.spriteId = chipSprite.GetSpriteIdByName ("block1");
						gradeSprite.spriteId = gradeSprite.GetSpriteIdByName ("score_"+i);
						Vector3 shadeInitPostion = allGoalPostion[i];
						shadeObject.transform.position = new Vector3 (shadeInitPostion.x, shadeInitPostion.y + 10, shadeObject.transform.position.z);
						passGrade = i;
					}
					break;
				}
			}
		}

		// Each tap before the tween ends adds 1 to the time scale, up to a maximum of 3.
		if(Input.GetMouseButtonDown(0) && isFast && Time.timeScale < 3.0f)
		{
			Time.timeScale++;
		}

	}
}
