/*
 * Slides the three hint objects, found by name, 600 units left one after another, each with a
 * sound 0.2 s apart. It holds them for 1.5 s, then moves each a further 600 units left in reverse
 * order. About three seconds after HintAnimation is called, it destroys its own GameObject, so
 * callers must not use it after that.
 */
using UnityEngine;
using System.Collections;

public class HintController : MonoBehaviour {
	private GameObject firstObject;
	private GameObject secondObject;
	private GameObject thirdObject;
	
	public AudioClip downClip;
	
	void Awake () {
		firstObject = GameObject.Find("FirstGameObject");
		secondObject = GameObject.Find("SecondGameObject");
		thirdObject = GameObject.Find("ThirdGameObject");
	}

	public void HintAnimation () {
		StartCoroutine(StartHintAnimation());
	}

	//依次移动提示对象
	private IEnumerator StartHintAnimation () {
		yield return new WaitForSeconds(0.2f);
		AudioController.Instance.Play(downClip);
		HintMove(firstObject);
		yield return new WaitForSeconds(0.2f);
		AudioController.Instance.Play(downClip);
		HintMove(secondObject);
		yield return new WaitForSeconds(0.2f);
		AudioController.Instance.Play(downClip);
		HintMove(thirdObject);
		yield return new WaitForSeconds(1.5f);
		HintMove(thirdObject);
		yield return new WaitForSeconds(0.2f);
		HintMove(secondObject);
		yield return new WaitForSeconds(0.2f);
		HintMove(firstObject);
		yield return new WaitForSeconds(0.5f);
		GameObject.Destroy(this.gameObject);
	}
	
	private void HintMove(GameObject tempObject) {
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.easeInOutBack);
		args.Add("NamedValueColor", "_SpecColor");
		args.Add("time", 0.5f);
		args.Add("delay", 0);
		args.Add("lookType", "none");
		// The offset is relative to the current position, so the second call on an object moves it
		// another 600 units left rather than back.
		Vector3 position = new Vector3(tempObject.transform.position.x - 600, tempObject.transform.position.y, tempObject.transform.position.z);
		args.Add("position", position);
		iTween.MoveTo(tempObject, args);
	}
}
