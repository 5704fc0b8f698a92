/*
 * Runs the level showcase: locked entries get a lock sprite, and the unlock button moves onto the
 * first locked entry or is hidden when none is left. Start wires the button through NGUI's
 * UIEventListener, and a click spawns the unlock prefab under WindowRoot. UnlockCase restores the
 * sprite at currentLockLevel, the index ShowUnLockButton last chose.
 */
using UnityEngine;

public class LockController : MonoBehaviour {
	private MainController mainController;
	public UISprite unLockSprite;
	public GameObject WindowRoot;
	public int currentLockLevel;
	public AudioClip unlockClip;
	public UISprite[] showCaseArray = new UISprite[24];

	void Start () {
		UIEventListener.Get (unLockSprite.gameObject).onClick = UnLock;
		mainController = MainController.GetInstance ();
		ShowCase ();
		ShowUnLockButton ();
		ShowBugSecondDialog (0.5f);
	}

	void ShowCase() {
		for (int i = 0; i < showCaseArray.Length; i++) {
			if (!mainController.gamedata[i].unlock){
				showCaseArray[i].spriteName = "showCaseLock";
			}
		}
	}

	void ShowBugSecondDialog(float rate) {
		float imgChange = Random.Range (0f, 1f);
		// Random.Range with floats includes both ends, so a rate of 0.5 shows the dialog about
		// half the time.
		if (imgChange <= rate) {
			GameObject dialog = Instantiate(Resources.Load("NGUIDialog_Second") as GameObject) as GameObject;
			dialog.transform.parent = WindowRoot.transform;
			dialog.transform.localScale = Vector3.one;
			dialog.transform.localPosition = new Vector3(-380,-520,-4);
		}
	}

	public void UnlockCase() {
		showCaseArray[currentLockLevel].spriteName = "showCase";
	}

	public void ShowUnLockButton()
	{
		for (int i = 0; i < showCaseArray.Length; i++) {
			if (!mainController.gamedata[i].unlock){
				currentLockLevel=i;
				// The button is reparented to the showcase's grandparent but placed at its
				// parent's world position.
				unLockSprite.transform.parent = showCaseArray[i].transform.parent.transform.parent;
				unLockSprite.transform.position = showCaseArray[i].transform.parent.position;
				return;
			}
		}
		unLockSprite.gameObject.SetActive (false);
	}

	private void UnLock(GameObject button) {
		GameObject tipsPrefab = Resources.Load ("UnlockPrefab") as GameObject;
		GameObject tips= Instantiate (tipsPrefab, tipsPrefab.transform.position, Quaternion.identity) as GameObject;
		tips.transform.parent=WindowRoot.transform;
		tips.transform.position=Vector3.zero;
		tips.transform.localScale=Vector3.one;
	}

	void Update () {
	
	}
}
