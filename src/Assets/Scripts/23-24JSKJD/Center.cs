/*
 * Fades this sprite to half opacity when a collider enters its trigger. Full opacity returns on
 * exit or after two seconds, whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class Center : MonoBehaviour {

    private tk2dSprite sprite;
	// Use this for initialization
	void Start () {
        sprite = gameObject.GetComponent<tk2dSprite>();
	}

    void OnTriggerEnter(Collider other) {
        Debug.Log("trigger");
        sprite.color=new Color(sprite.color.r,sprite.color.g,sprite.color.b,0.5f);
        // Started by name so OnTriggerExit can stop it by name.
        StartCoroutine("show");
    }

    void OnTriggerExit(Collider other) {
        StopCoroutine("show");
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
    }

    IEnumerator show() {
        yield return new WaitForSeconds(2f);
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
    }
}
