/*
 * Counts elapsed time as whole seconds plus hundredths, shown in two two-digit fields, and
 * measures the span between startTime and stopTime. The clock advances in Update only while isStop
 * is false, and Awake sets it to true.
 */
using UnityEngine;

public class TimeController : MonoBehaviour {

	private tk2dTextMesh secondTextMesh;
	private tk2dTextMesh millisecondTextMesh;

	public int second;
	public float millisecond;
	public float durationTime;
	private float currentTime;

	private bool isStop;
	
	void Awake () {
		isStop = true;
		secondTextMesh=GameObject.Find ("SecondTextMesh").GetComponent<tk2dTextMesh>();
		millisecondTextMesh=GameObject.Find ("MillisecondTextMesh").GetComponent<tk2dTextMesh>();
		second = 0;
		millisecond = 0f;
		secondTextMesh.text =second.ToString ("d2");
		millisecondTextMesh.text=((int)millisecond).ToString("d2");
		secondTextMesh.Commit ();
		millisecondTextMesh.Commit ();
		gameObject.animation.Play ("TimeDown");
	}

	public float GetOverallTime(){
		// Example: second 12 with millisecond 34.7 gives 12.347.
		return second+millisecond*0.01f;
	}

	public void startTime() {
		isStop = false;
		currentTime = second + millisecond*0.01f;
		if (!gameObject.animation.isPlaying) {
			gameObject.animation.Play ("TimeOutAnimation");
		}
	}

	public void stopTime() {
		isStop = true;
		durationTime = second + millisecond*0.01f - currentTime;
		Debug.Log ("durationTime = +++++++++" + durationTime);
		gameObject.animation.Play ("TimeBackAnimation");
	}

	void Update () {
		if (!isStop) {
			millisecond=millisecond + Time.deltaTime*100;
			// Past 99, a second is added and the counter resets to 0, dropping any leftover
			// fraction. Above 99 seconds only the last two digits show, so 105 displays as 05.
			if(millisecond>99){
				second++;
				millisecond=0;
				secondTextMesh.text=second.ToString("d2");
				if(second>99){
					secondTextMesh.text=(second % 100).ToString("d2");
				}
				secondTextMesh.Commit ();
			}
			millisecondTextMesh.text=((int)millisecond).ToString("d2");
			millisecondTextMesh.Commit ();
		}
	}

}
