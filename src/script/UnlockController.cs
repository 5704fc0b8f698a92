using UnityEngine;

// The level list's unlock dialog ("UnlockPrefab"): Yes spends a key on the first locked level, No closes it.
public class UnlockController : MonoBehaviour {
	public GameObject yesButton;
	public GameObject noButton;

	void Start () {
		UIEventListener.Get (yesButton).onClick = Yes;
		UIEventListener.Get (noButton).onClick = No;
	}

	private void Yes(GameObject button) {
		if (!PlayerPrefsController.Instance.UseKey ()) {
			Application.LoadLevel ("StoreScene");
			return;
		}
		LockController lockController = FindObjectOfType (typeof(LockController)) as LockController;
		MainController.GetInstance ().SetAssignLevelUnlock (lockController.currentLockLevel);
		AudioController.Instance.Play (lockController.unlockClip);
		lockController.UnlockCase ();
		lockController.ShowUnLockButton ();
		Destroy (gameObject);
	}

	private void No(GameObject button) {
		Destroy (gameObject);
	}
}
