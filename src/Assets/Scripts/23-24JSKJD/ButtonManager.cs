/*
 * Turns clicks, touches and keys into MouseDown calls on the SimpleButton children of this object.
 * Pointer input raycasts from the main camera and presses whichever button collider is hit. Keys
 * map to buttons by name, and the mapping depends on whether two or three buttons are present.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour {

	private SimpleButton[] buttonArray;
	private SimpleButton redButton;
	private SimpleButton yellowButton;
	private SimpleButton blueButton;
	
	void Awake () {
		// Buttons are matched by GameObject name. A child with any other name stays only in
		// buttonArray, and a name that is absent leaves its field null, which the key checks guard
		// against.
		buttonArray = this.gameObject.GetComponentsInChildren<SimpleButton>();
		for (int i =0; i<buttonArray.Length; i++){
			if (buttonArray[i].name=="RedButton"){
				redButton = buttonArray[i];
			}
			else if (buttonArray[i].name=="YellowButton"){
				yellowButton = buttonArray[i];
			}
			else if (buttonArray[i].name=="BlueButton"){
				blueButton = buttonArray[i];
			}
		}
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // On phones every touch is checked, but only a touch in its Began phase presses, so
        // holding a finger down does not repeat the press.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) { //touch mode
            if (Input.touchCount > 0) {
                foreach (Touch touch in Input.touches) {
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit)) {
                        GameObject obj = hit.collider.gameObject;
                        for (int i = 0; i < buttonArray.Length; i++) {
                            if (obj == buttonArray[i].gameObject) {
                                if (touch.phase == TouchPhase.Began) {
                                    buttonArray[i].MouseDown();
                                }
                            }
                        }
                    }
                }
            }
        }
        else {//mouse mode
            if (Input.GetMouseButtonDown(0)) {//点击按钮
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Physics.Raycast needs a 3D collider on each button. A hit on anything that is
                // not a button does nothing.
                if (Physics.Raycast(ray, out hit)) {
                    GameObject obj = hit.collider.gameObject;
                    for (int i = 0; i < buttonArray.Length; i++) {
                        if (obj == buttonArray[i].gameObject) {
                            buttonArray[i].MouseDown();
                        }
                    }
                }
            }
        }


        // Keys run left to right. With two buttons, Z is red and X is blue; with three, Z is red,
        // X is yellow and C is blue.
        if (Input.GetKeyDown(KeyCode.Z)) {
            if (redButton!=null){
                redButton.MouseDown();
            }
        }
        if (Input.GetKeyDown(KeyCode.X)) {
            if (buttonArray.Length==2){
                if (blueButton!=null){
                    blueButton.MouseDown();
                }
            }
            else if (buttonArray.Length==3){
                if (yellowButton!=null){
                    yellowButton.MouseDown();
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.C)) {
            if (buttonArray.Length==3) {
                if (blueButton!=null){
                    blueButton.MouseDown();
                }
            }
        }
	}
}
