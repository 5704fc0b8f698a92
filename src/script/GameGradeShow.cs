/*
 * Shows each level's best grade on its sprite, hiding it for locked levels and for levels whose
 * bestGrade is "n".
 */
using UnityEngine;

public class GameGradeShow : MonoBehaviour {

	private MainController mainController;
	public UISprite[] gradeSprite = new UISprite[24];

	void Start () {
		mainController = MainController.GetInstance ();
		ShowGrade ();
	}

	void ShowGrade () {
		// gamedata needs at least as many entries as gradeSprite. A grade x uses the sprite
		// score_x.
		for (int i = 0; i < gradeSprite.Length; i++) {
			if(mainController.gamedata[i].unlock) {
				if(mainController.gamedata[i].bestGrade == "n"){
					gradeSprite[i].gameObject.SetActive(false);
				}else{
					gradeSprite[i].gameObject.SetActive(true);
					gradeSprite[i].spriteName = "score_" + mainController.gamedata[i].bestGrade;
				}
			}else{
				gradeSprite[i].gameObject.SetActive(false);
			}
		}
	}

	void Update () {
	
	}
}
