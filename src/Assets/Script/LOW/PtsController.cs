/*
 * Shows a score counter that starts at zero and grows by one or by a given amount, replaying a
 * shake animation on each change.
 */
using UnityEngine;

public class PtsController : MonoBehaviour {

	private tk2dTextMesh numberTextMesh;
	private int number;
	
	void Awake () {
		numberTextMesh=GameObject.Find ("NumberTextMesh").GetComponent<tk2dTextMesh>();
	}

	void Start () {
		number = 0;
		// d3 pads to at least three digits: 7 shows as 007 and 1234 as 1234.
		numberTextMesh.text =number.ToString ("d3");
		numberTextMesh.Commit ();
		gameObject.animation.Play ("NumberAnimation");
	}

	public void AddNumber (){
		number++;
		numberTextMesh.text =number.ToString ("d3");
		numberTextMesh.Commit ();
		gameObject.animation.Play ("NumberShake");
	}

	public void AddNumber(int num){
		number = number+num;
		numberTextMesh.text =number.ToString ("d3");
		numberTextMesh.Commit ();
		gameObject.animation.Play ("NumberShake");
	}

	public int GetNumber () {
		return number;
	}
}
