/*
 * Runs a nine-round game. After a blinking hint and Ready-Go, each round spins the word gear to
 * one entry of leftMean and the colour gear to one entry of rightColor. When the spin finishes,
 * the answer buttons and the timer are enabled. CheckWinOrLose takes red for a match and blue for
 * a mismatch, stops the timer and input, then either shows a speed rating and starts the next
 * round or shows a warning. Once totalTime drops below zero, the timer's overall time is stored as
 * the score and the score scene loads.
 */
using UnityEngine;
using System.Collections;

public class YSDDPMainController : MonoBehaviour
{
		public GameObject meanGearObject;
		public GameObject colorGearObject;
		
		public tk2dSprite hintSprite;
		
		/// <summary>
		/// While this is stop, answers are ignored.
		/// </summary>
		private GameState gameState;
		
		private string[] leftMean;
		private string[] rightColor;
		
		private int randomMean;
		private int randomColor;
		
		private CaptionController captionController;
		private TimeController timeController;
		
		/// <summary>
		/// Starts at 9 and is decremented at the start of each round. The values 8 to 0 each play a
		/// round, and -1 ends the game.
		/// </summary>
		private int totalTime;
		
		public AudioClip startClip;
		public AudioClip rollingClip;
		
		public delegate void ChangeButtonEnable (bool isEnable);
		public static event ChangeButtonEnable changeButtonEnable;
		
		
		void Awake ()
		{
				BackgroundMusicController.Instance.ChangePosition ();
				totalTime = 9;
				// Gear stop indices line up with these arrays, but the order differs, so the same
				// index is not the same colour. For example, index 0 is blue on the left and red
				// on the right.
				leftMean = new string[3]{"blue", "yellow", "red"};
				rightColor = new string[3]{"red", "yellow", "blue"};
				
				captionController = GameObject.Find ("CaptionControllerObject").GetComponent<CaptionController> ();
				timeController = GameObject.Find ("TimeSprite").GetComponent<TimeController> ();
				
				// The pause and resume control is loaded from Resources and created at the
				// prefab's own position.
				GameObject PauseButton = Resources.Load ("PauseAndResume") as GameObject;
				Instantiate (PauseButton, PauseButton.transform.position, Quaternion.identity);
		}
		
		//提示动画，结束后显示ReadyGo
		private IEnumerator HintPlayer ()
		{
				yield return new WaitForSeconds (1.0f);
				hintSprite.renderer.enabled = true;
				int blinkCount = 3;
				while (blinkCount > 0) {
						hintSprite.renderer.enabled = true;
						yield return new WaitForSeconds (0.3f);
						hintSprite.renderer.enabled = false;
						blinkCount--;
						yield return new WaitForSeconds (0.3f);
				}
				
				blinkCount = 3;
				// The second blink phase switches the hint to a different sprite.
				hintSprite.spriteId = hintSprite.GetSpriteIdByName ("10_rightHint");
				hintSprite.renderer.enabled = true;
				yield return new WaitForSeconds (0.1f);
				
				
				while (blinkCount > 0) {
						hintSprite.renderer.enabled = true;
						yield return new WaitForSeconds (0.3f);
						hintSprite.renderer.enabled = false;
						blinkCount--;
						yield return new WaitForSeconds (0.3f);
				}
				
				// This destroys the sprite component, not its GameObject. The last blink has
				// already hidden the renderer.
				GameObject.Destroy (hintSprite);
				
				captionController.startReadyGo ();
				StartCoroutine (InitGame ());		
		}
		
		
		//先播放提示动画，之后显示ReadyGo
		private void Start ()
		{	
				// Setting stop raises changeButtonEnable(false), which disables the buttons until
				// a spin completes.
				ChangeGameState (GameState.stop);
				StartCoroutine (HintPlayer ());
		}
		
		//在ReadyGo后延迟进行的动画
		private IEnumerator InitGame ()
		{	
				//ReadyGo的等待时间
				yield return new WaitForSeconds (1.5f);
				Debug.Log ("start Game");
				StartGame ();
		}
		
		//判断游戏结束
		private void StartGame ()
		{
				// The decrement comes before the check, so a round runs for each of the values 8
				// down to 0.
				totalTime--;
				if (totalTime < 0) {
						JumpToCalculateScoreScene ();
				} else {
						AudioController.Instance.Play (rollingClip);
						StartRotateGear ();
				}
		}

		//计算分数
		private void JumpToCalculateScoreScene ()
		{	
                //传入当前分数参数：时间
				MainController.GetInstance ().currentGameLevel = 9;
				MainController.GetInstance ().SetCurrentScore (timeController.GetOverallTime ());
				Application.LoadLevel ("CalculateScoreScene");
		}
		
		
		
		
		//随机生成字，进行开始游戏的动画
		private void StartRotateGear ()
		{
				randomMean = UnityEngine.Random.Range (0, 3);
				// Range(0,4) gives 0 to 3. A 3 forces a match, so matches occur with 1/4 + 3/4 ×
				// 1/3 = 1/2 chance per round.
				randomColor = UnityEngine.Random.Range (0, 4);
				
				//有1/4的机会强制颜色一致
				if (randomColor == 3) {
						randomColor = FindIndexInRightColor ();
				}
				
				GearRotateAnimation (meanGearObject, randomMean, true);
				GearRotateAnimation (colorGearObject, randomColor, false);
		}
		
		//找到右侧与左侧相同颜色的索引
		private int FindIndexInRightColor ()
		{
				// Example: randomMean 0 selects "blue", which is found at rightColor index 2. If
				// no entry matched, 0 would be returned, but with these arrays every word has a
				// match.
				int index = 0;
				string leftWillRotateTo = leftMean [randomMean];
				for (int i = 0; i < rightColor.Length; i++) {
						string rightMean = rightColor [i];
						if (rightMean == leftWillRotateTo) {
								index = i;
								Debug.Log ("++++++++++index" + index);
								return index;
						}
				}
				return index;
		}

		//转齿轮动画
		private void GearRotateAnimation (GameObject gear, int rotation, bool isLeftGear)
		{
				Debug.Log ("start rotate");
				Hashtable args = new Hashtable ();
				args.Add ("easeType", iTween.EaseType.easeInCubic);
				args.Add ("time", 3.0f);
				args.Add ("NamedValueColor", "_SpecColor");
				args.Add ("delay", 0.0f);
				args.Add ("lookType", "none");
				// Both gears' tweens use this callback, so ChangeGameState(GameState.start) is
				// called once for each gear.
				args.Add ("oncomplete", "ChangeGameState");
				args.Add ("oncompleteparams", GameState.start);
				args.Add ("oncompletetarget", this.gameObject);
				Vector3 angle;
				//左右齿轮反方向旋转
				if (isLeftGear) {
						// 1800 degrees is five full turns, plus 60 degrees per index. For example,
						// index 2 adds 1920. The right gear subtracts, so it turns the other way.
						angle = new Vector3 (gear.transform.rotation.x, gear.transform.rotation.y, gear.transform.rotation.z + 1800 + 60 * rotation);
				} else {
						angle = new Vector3 (gear.transform.rotation.x, gear.transform.rotation.y, gear.transform.rotation.z - 1800 - 60 * rotation);
				}
		
				args.Add ("rotation", angle);
				iTween.RotateTo (gear, args);
				
		}
		
		private void ChangeGameState (GameState state)
		{
				if (state == GameState.start) {
						// The static event is raised here, so YSDDPButtonController must already
						// be subscribed for the buttons to follow.
						changeButtonEnable (true);
						AudioController.Instance.Stop ();
						AudioController.Instance.Play (startClip);
						timeController.startTime ();
				} else {
						changeButtonEnable (false);
				}
				gameState = state;
		}
		
		//判断对错显示动画
		public void CheckWinOrLose (int index)
		{
				// This ignores presses during the spin, during feedback, and any second press in
				// the same round.
				if (gameState == GameState.stop) {
						return;
				}
				timeController.stopTime ();
				ChangeGameState (GameState.stop);
				string leftMeanString = leftMean [randomMean];
				string rightColorString = rightColor [randomColor];

				// Red (0) is right when the word equals the colour, and blue (1) is right when
				// they differ.
				if ((leftMeanString == rightColorString && index == 0) || (leftMeanString != rightColorString && index == 1)) {
						StartCoroutine (ShowCaptionLevel ());
				} else {
						captionController.startWarn ();
						Debug.Log ("cuowu");
				}
		}
		
		//带有动画的显示分数和继续游戏
		private IEnumerator ShowCaptionLevel ()
		{	bool isFast = false;
				float waitTime = 1.0f;
				// In the last five rounds (totalTime 4 to 0), the caption uses fast mode and the
				// next round starts after 0.3 s.
				if (totalTime < 5) {
						isFast = true;
						waitTime = 0.3f;
				}
				
				MainController mainController = MainController.GetInstance ();
				mainController.currentGameLevel = 9;
				GameData gameData = mainController.gamedata [mainController.currentGameLevel];
				
				// The goals are divided by 9 to give per-answer thresholds. The bands are ≤ s for
				// perfect, ≤ b for great, < e for good, and anything else for okay. For example,
				// an sGoal of 27 means answers of 3.0 s or less are perfect.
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
				StartGame ();				
		}
}
