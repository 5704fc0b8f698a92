/*
 * When spawned, grants 10 game gold, plays coinClip, slides the object 300 units down over 0.3
 * seconds, and destroys it four seconds later.
 */
using UnityEngine;
using System.Collections;

public class AddShareCoinController : MonoBehaviour {

    public AudioClip coinClip;
	// Use this for initialization
	void Start () {
        PlayerPrefsController.Instance.GiveGameGold(10);
        AudioController.Instance.Play(coinClip);
        iTween.MoveAdd(gameObject, new Vector3(0, -300, 0), 0.3f);
        StartCoroutine(destory());
	}
	
	IEnumerator destory() {
        yield return new WaitForSeconds(4);
        Destroy(gameObject);
    }
}
