/*
 * Shows each round's score as a short popup beside the red band. It keeps currentScore (the last
 * round) and totalScore (the running sum), which the main controller reads for grading and the
 * final result.
 */
using UnityEngine;
using System.Collections;

public class EKTSTextController : MonoBehaviour {
    public int totalScore;
    public int currentScore;
    private tk2dTextMesh scoreText;
    private GameObject strengthRed;

    //============== Awake ==============
    private void Awake() {
        gameObject.renderer.enabled = false;
        scoreText = gameObject.GetComponent<tk2dTextMesh>();

        strengthRed = GameObject.Find("Strength/StrengthRed");
    }   //func end

    //============== ShowScore ==============
    public void ShowScore(int score) {

        // ShowScore is the only place these two fields are changed, so totalScore is the sum of
        // every shown score.
        currentScore = score;

        totalScore += score;
        scoreText.text = score.ToString();
        scoreText.Commit();

        scoreText.renderer.enabled = true;
        // Placed 120 units right of the band's current position, hidden again by hide after 1.5
        // seconds.
        scoreText.transform.position = new Vector3(strengthRed.transform.position.x + 120, strengthRed.transform.position.y, strengthRed.transform.position.z);

        StartCoroutine(hide());
    }   //func end

    //============== hide ==============
    private IEnumerator hide() {
        yield return new WaitForSeconds(1.5f);
        scoreText.renderer.enabled = false;
    }   //func end

}
