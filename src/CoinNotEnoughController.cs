/*
 * Dismissable notice: Awake finds the child named OKButton, and clicking that button destroys the
 * whole notice object.
 */
using UnityEngine;

public class CoinNotEnoughController : MonoBehaviour {

	private tk2dUIItem okButton; 
	
	void Awake(){
		foreach(Transform child in transform){
			if(child.gameObject.name == "OKButton"){
				okButton = child.gameObject.GetComponent<tk2dUIItem>();
				break;
			}
		}
	}
	
	void OnEnable(){
		okButton.OnClick += DestoryMySelf;
	}
	
	void OnDisable(){
		okButton.OnClick -= DestoryMySelf;
	}
	
	void DestoryMySelf(){
		Destroy(gameObject);
	}
}
