/*
 * Runs a countdown display with a slide-in animation. InitTime picks a random start time, puts the
 * object back at its starting position and slides it down 220 units. When that tween finishes,
 * iTween calls StartTime, and only then does Update begin counting down in hundredths, borrowing
 * from the seconds. On reaching zero it stops, reports a timeout index to the main controller and
 * blinks. StopTimeWithRecord stops the count, blinks and returns the remaining time. StopTime only
 * stops the count. Start must run before InitTime so the starting position has been captured.
 */
using UnityEngine;
using System;
using System.Collections;

public class WAKYTimeController : MonoBehaviour
{
		public tk2dTextMesh 	secondText;
		public tk2dTextMesh 	milliSecondText;
		
		private int				second;
		private int				milliSecond;
		/// <summary>
		/// Holds the fractional hundredths left over between frames, so short frames still add up
		/// instead of being lost.
		/// </summary>
		private float			milliSecondPart;
		private Vector3			originalPostion;
		private bool			isStart;
		
		
		private WAKYMainController mainController;

		private void Start ()
		{
				mainController = GameObject.Find ("tk2dCamera").GetComponent<WAKYMainController> ();
				// InitTime restores this position each round, so repeated rounds do not keep
				// sliding the object 220 units lower.
				originalPostion = this.gameObject.transform.position;
				isStart = false;
		}
		public float InitTime (int min, int max)
		{
				this.gameObject.transform.position = originalPostion;
				// The integer Random.Range excludes max, so seconds run from min to max-1 and
				// hundredths from 0 to 99.
				second = UnityEngine.Random.Range (min, max);
				milliSecond = UnityEngine.Random.Range (0, 100);
				secondText.text = second.ToString ("d2");
				milliSecondText.text = milliSecond.ToString ("d2");
				secondText.Commit ();
				milliSecondText.Commit ();
				
				DownAnimation ();
				// The remaining time as seconds plus hundredths; for example, second 5 and
				// milliSecond 37 give 5.37.
				return second + milliSecond * 0.01f;
		}
		
		private void DownAnimation ()
		{
				Hashtable args = new Hashtable ();
				
				args.Add ("easeType", iTween.EaseType.easeInOutBack);
				args.Add ("time", 0.4f);
				args.Add ("NamedValueColor", "_SpecColor");
				args.Add ("delay", 0.0f);
				args.Add ("lookType", "none");
				// iTween sends StartTime as a message to this GameObject after the 0.4 s slide, so
				// the countdown starts only once the display has arrived.
				args.Add ("oncomplete", "StartTime");
				args.Add ("oncompletetarget", this.gameObject);
				Vector3 position = new Vector3 (this.gameObject.transform.position.x, this.gameObject.transform.position.y - 220, this.gameObject.transform.position.z);
				args.Add ("position", position);
				iTween.MoveTo (this.gameObject, args);
		}	
		
		private void StartTime ()
		{
				isStart = true;
		}
		public float StopTimeWithRecord ()
		{	
				// The blink coroutine starts, and counting stops before the value is read, so the
				// returned time matches what the display shows.
				this.StartCoroutine (ShowStop ());
				isStart = false;
				return second + milliSecond * 0.01f;
		}
		public void StopTime ()
		{
				isStart = false;
		}
		
		private void Update ()
		{
				if (isStart) {
						// Example: a deltaTime of 0.016 adds 1.6. One whole hundredth is
						// subtracted, and 0.6 is kept for later frames.
						milliSecondPart += Time.deltaTime * 100;
						milliSecond = milliSecond - (int)milliSecondPart;
						milliSecondPart -= (int)milliSecondPart;
						// Borrow from the seconds. For example, milliSecond at -3 becomes 97 and
						// second drops by one.
						if (milliSecond < 0) {
								second--;
								milliSecond += 100;
								// Running out clamps the display to 00:00, stops counting, and
								// makes the timeout report and blink.
								if (second < 0) {
										second = 0;
										milliSecond = 0;
										isStart = false;
										this.StartCoroutine (ShowWarn ());
								}
						}
						secondText.text = second.ToString ("d2");
						secondText.Commit ();
						milliSecondText.text = milliSecond.ToString ("d2");
						milliSecondText.Commit ();
				}
		}
		
		private IEnumerator ShowWarn ()
		{
				int index = 0;
				// The timeout index comes from the GameObject's name. Any name other than the
				// first two maps to 2.
				if (this.gameObject.name == "TimeSprite0") {
						index = 0;
				} else if (this.gameObject.name == "TimeSprite1") {
						index = 1;
				} else {
						index = 2;
				}
				mainController.TimeOut (index);
				
				
				int showTime = 4;
				// Four toggles 0.1 s apart is an even count, so the object and its first two
				// children end visible again. Both children must have renderers.
				while (showTime > 0) {
						this.gameObject.renderer.enabled = !this.gameObject.renderer.enabled;
						this.gameObject.transform.GetChild (0).gameObject.renderer.enabled = !(this.gameObject.transform.GetChild (0).gameObject.renderer.enabled);
						this.gameObject.transform.GetChild (1).gameObject.renderer.enabled = !(this.gameObject.transform.GetChild (1).gameObject.renderer.enabled);
						showTime--;
						yield return new WaitForSeconds (0.1f);
				}
		}
		
		private IEnumerator ShowStop ()
		{	
				
				int showTime = 2;
				while (showTime > 0) {
						this.gameObject.renderer.enabled = !this.gameObject.renderer.enabled;
						this.gameObject.transform.GetChild (0).gameObject.renderer.enabled = !(this.gameObject.transform.GetChild (0).gameObject.renderer.enabled);
						this.gameObject.transform.GetChild (1).gameObject.renderer.enabled = !(this.gameObject.transform.GetChild (1).gameObject.renderer.enabled);
						showTime--;
						yield return new WaitForSeconds (0.1f);
				}
		}

}
