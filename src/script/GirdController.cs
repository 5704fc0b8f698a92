/*
 * Scales the grid cells inversely to screen size: a 1536-pixel-wide screen gives cellWidth
 * 768/1536*768 = 384.
 */
using UnityEngine;

public class GirdController : MonoBehaviour {

	void Awake () {
		UIGrid grid = gameObject.GetComponent<UIGrid> ();
		grid.cellWidth = (768f / Screen.width) * 768f;
		grid.cellHeight = (1024f /Screen.height) * 1024f;
	}
}
