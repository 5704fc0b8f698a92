// Stand-in for NGUI: UISprite's sprite name, UIGrid's cell size, UIEventListener's click (the host presses it
// with Engine.Press(GameObject)). No drawing.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;
}

public class UIGrid : MonoBehaviour {
	public float cellWidth, cellHeight;
}

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;
	public static UIEventListener Get(GameObject go) {
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}
