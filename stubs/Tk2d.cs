// Stand-in for 2D Toolkit (tk2d): sprites with a collection of sprite names that the layout gives as the art would,
// text meshes that show what was committed, sprite animators that record the clip playing, and UI items that the
// host presses (Engine.Press). No drawing.
using System;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour {
	public string[] spriteNames = new string[0];
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public Vector3 size = new Vector3(100, 100, 0);
	public string spriteName { get { return spriteId >= 0 && spriteId < spriteNames.Length ? spriteNames[spriteId] : null; } }
	public int GetSpriteIdByName(string name) { return Array.IndexOf(spriteNames, name); }
	/// <summary>
	/// Here the bounds are the size field times scale; tk2d takes them from the sprite definition.
	/// </summary>
	public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z)); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public string shownText { get; private set; }
	public void Commit() { shownText = text; }
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string playingClip;
	public string defaultClip = "";
	public void Play() { Play(defaultClip); }
	public void Play(string name) { playingClip = name; }
}

public class tk2dUIItem : MonoBehaviour {
	public event Action OnDown;
	public event Action OnClick;
	internal void Press() {
		if (OnDown != null) OnDown();
		if (OnClick != null) OnClick();
	}
}

public class tk2dStaticSpriteBatcher : MonoBehaviour { }
