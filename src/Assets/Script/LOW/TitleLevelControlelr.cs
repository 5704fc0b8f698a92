/*
 * Shows a level title and score briefly: InitLevelAndScore picks the sprite whose name equals the
 * level string, sets the score text and destroys the object 0.5 s later.
 */
using UnityEngine;
using System.Collections;

public class TitleLevelControlelr : MonoBehaviour {

	private tk2dSprite titleSprite;
	public tk2dTextMesh scoreText;

	void Awake () {
		titleSprite = gameObject.GetComponent<tk2dSprite> ();
	}

	public void InitLevelAndScore(string level,int score){
		titleSprite.spriteId = titleSprite.GetSpriteIdByName (level);
		scoreText.text = score.ToString ();
		scoreText.Commit ();
		StartCoroutine (DestoryMySelf());
}

	IEnumerator DestoryMySelf() {
		yield return new WaitForSeconds(0.5f);
		Destroy (gameObject);
	}
}
