/*
 * Runs a seven-second round in which one of three thieves is visible at a time and is punched with
 * the button for its slot. After a finger hint, or directly, the ready-go caption leads to
 * StartGame and the start state, which enables the buttons. Update counts down and shows a
 * different thief whenever a whole second is crossed. At zero it disables the buttons and loads
 * the score scene with the points from ptsController.
 */
using UnityEngine;
using System.Collections;

public class QBDJHMainController : MonoBehaviour {
	
	public delegate void ChangeButtonEnable(bool isEnable);
	/// <summary>
	/// ChangeGameState raises this with true when a round starts and false otherwise, and the
	/// button controller enables or disables its buttons to match.
	/// </summary>
	public static event ChangeButtonEnable changeButtonEnable;
	private GameState gameState;
	private CaptionController captionController;
	private PtsController ptsController;
	private GameObject fistObject;
	private tk2dSprite[] thiefSprite;
	private Vector3[] thiefPosition;
	private float totalTime;
	private tk2dTextMesh timeText;
	/// <summary>
	/// This is the slot of the visible thief. It starts at 0, so the first StartGame always picks 1
	/// or 2.
	/// </summary>
	private int thiefIndex;
	private int clickTime;
	
	void Awake(){
		BackgroundMusicController.Instance.ChangePosition();
		totalTime = 7f;
		captionController = GameObject.Find("CaptionControllerObject").GetComponent<CaptionController>();
		ptsController = GameObject.Find("PtsSprite").GetComponent<PtsController>();
		GameObject go0 = (GameObject)Resources.Load("PauseAndResume");
		Instantiate(go0,go0.transform.position,Quaternion.identity);
		
		thiefSprite = new tk2dSprite[3];
		thiefPosition = new Vector3[3];
		for(int i=0;i<thiefSprite.Length;i++){
			thiefSprite[i] = GameObject.Find("ThiefSprite"+i).GetComponent<tk2dSprite>();
			thiefSprite[i].renderer.enabled = false;
			thiefPosition[i] = thiefSprite[i].transform.position;
		}
		fistObject = GameObject.Find("FistSprite");
		fistObject.renderer.enabled = false;
		timeText = GameObject.Find("TimeText").GetComponent<tk2dTextMesh>();
		timeText.text = totalTime.ToString("f1");
		timeText.Commit();
	}
	void Start () {
		ChangeGameState(GameState.stop);
		// A bestGrade of "n" for the current level takes the finger-hint path, and the ready-go
		// sequence then waits for DestoryFingerHint.
		if(MainController.GetInstance().gamedata[MainController.GetInstance().currentGameLevel].bestGrade == "n"){
			GameObject go0 = (GameObject)Resources.Load("FingerHintPrefab");
			GameObject fingerHintObject = Instantiate(go0,go0.transform.position,Quaternion.identity)as GameObject;
			FingerHintController controller = fingerHintObject.GetComponent<FingerHintController>();
			controller.Play(1);
		}
		else{
			StartCoroutine(PlayReadyGoAnimation());
		}
	}
	
	public void DestoryFingerHint(){
		StartCoroutine(PlayReadyGoAnimation());
	}
	
	private IEnumerator PlayReadyGoAnimation(){
		captionController.startReadyGo();
		yield return new WaitForSeconds(1.5f);
		StartGame();
		ChangeGameState(GameState.start);
	}
	
	private void StartGame(){
		clickTime = 0;
		int lastIndex = thiefIndex;
		// Rerolls until the slot differs from the previous one, so the same thief never appears
		// twice in a row.
		while(lastIndex == thiefIndex){
			thiefIndex = Random.Range(0,3);
		}
		for(int i=0;i<thiefSprite.Length;i++){
			thiefSprite[i].renderer.enabled = false;
			thiefSprite[i].spriteId = thiefSprite[i].GetSpriteIdByName("01_thief0");
		}
		thiefSprite[thiefIndex].renderer.enabled = true;
	}
	
	public void FireToThief(int index){
		FistMoveAnimation(index);
		if(index == thiefIndex){
			clickTime++;
			tk2dSprite sprite = thiefSprite[index];
			// The second hit shows 01_thief1 and the third and later hits show 01_thief2, while
			// the first hit keeps 01_thief0.
			if (clickTime >= 2 && clickTime < 3) {
				sprite.spriteId = sprite.GetSpriteIdByName("01_thief1");
			}
			else if (clickTime >= 3){
				sprite.spriteId = sprite.GetSpriteIdByName("01_thief2");
			}
			GameObject go = sprite.gameObject;
			// Stopping any running tween and snapping back to the stored position keeps rapid hits
			// from stacking their offsets and drifting the thief.
			iTween.Stop(go);
			go.transform.position = thiefPosition[index];
			ThiefMoveAnimation(go);
			ptsController.AddNumber();
		}
		else{
			tk2dSprite sprite = thiefSprite[index];
			GameObject go0 = (GameObject)Resources.Load("MissPrefab");
			// The miss popup keeps the prefab's own y and z and takes only the x of the pressed
			// slot.
			Vector3 position = new Vector3(sprite.transform.position.x,go0.transform.position.y,go0.transform.position.z);
			Instantiate(go0,position,Quaternion.identity);
		}
	}
	
	
	private void FistMoveAnimation(int index){
		fistObject.renderer.enabled = true;
		Vector3 startPoint = thiefPosition[index];
		// For example, a thief at (200, 300) puts the fist at (350, 150). The 0.05 s tween below
		// then carries it to (250, 250) before HideFist runs on this controller.
		fistObject.transform.position = new Vector3(startPoint.x + 150,startPoint.y - 150,fistObject.transform.position.z);
		
		Hashtable h0 = new Hashtable();
		h0.Add ("easeType",iTween.EaseType.linear);//ease Type
		h0.Add ("NamedValueColor","_SpecColor");
		h0.Add ("time",0.05f);
		h0.Add ("delay",0);
		h0.Add ("lookType","none");
		h0.Add ("oncomplete", "HideFist");
		h0.Add ("oncompletetarget", gameObject);
		Vector3 p0 = new Vector3 (fistObject.transform.position.x - 100,fistObject.transform.position.y + 100,fistObject.transform.position.z);//Move Position
		h0.Add ("position",p0);
		iTween.MoveTo(fistObject,h0);
	}
	
	private void HideFist(){
		fistObject.renderer.enabled = false;
	}
	
	private void ThiefMoveAnimation(GameObject thiefObject){
		Hashtable h0 = new Hashtable();
		h0.Add ("easeType",iTween.EaseType.linear);//ease Type
		h0.Add ("NamedValueColor","_SpecColor");
		h0.Add ("time",0.05f);
		h0.Add ("delay",0);
		h0.Add ("lookType","none");
		h0.Add ("oncomplete", "ThiefMoveBackAnimation");
		h0.Add ("oncompleteparams", thiefObject);
		h0.Add ("oncompletetarget", gameObject);
		Vector3 p0 = new Vector3 (thiefObject.transform.position.x - 30,thiefObject.transform.position.y + 20,thiefObject.transform.position.z);//Move Position
		h0.Add ("position",p0);
		iTween.MoveTo(thiefObject,h0);
	}
	
	private void ThiefMoveBackAnimation(GameObject thiefObject){
		Hashtable h0 = new Hashtable();
		h0.Add ("easeType",iTween.EaseType.linear);//ease Type
		h0.Add ("NamedValueColor","_SpecColor");
		h0.Add ("time",0.05f);
		h0.Add ("delay",0);
		h0.Add ("lookType","none");
		Vector3 p0 = new Vector3 (thiefObject.transform.position.x + 30,thiefObject.transform.position.y - 20,thiefObject.transform.position.z);//Move Position
		h0.Add ("position",p0);
		iTween.MoveTo(thiefObject,h0);
	}
	
	void Update(){
		if(gameState == GameState.start){
			// This is the whole second before this frame's decrement. For example, 6.02 falling to
			// 5.99 gives currentSecond 6, and since 5.99 < 6 a new thief is picked.
			int currentSecond = (int)totalTime;
			totalTime = totalTime - Time.deltaTime;
			timeText.text = totalTime.ToString("f1");
			timeText.Commit();
			if(totalTime <= 0 ){
				ChangeGameState(GameState.stop);
				JumpToCalculateScoreScene();
			}
			// Skipping 7 keeps the first thief from being replaced on the first frame, and
			// skipping 0 avoids a new thief once time runs out. Thieves therefore change as 6, 5,
			// 4, 3, 2 and 1 are crossed.
			if(totalTime < currentSecond && currentSecond != 0 && currentSecond != 7)
			{
				StartGame();
			}
		}
	}
	
	private void JumpToCalculateScoreScene(){
		MainController controller = MainController.GetInstance();
		controller.currentGameLevel = 0;
		controller.SetCurrentScore(ptsController.GetNumber());
		Application.LoadLevel("CalculateScoreScene");
	}
	
	private void ChangeGameState(GameState state){
		gameState = state;
		if(state == GameState.start){
			changeButtonEnable(true);
		}
		else{
			changeButtonEnable(false);
		}
	}
}
