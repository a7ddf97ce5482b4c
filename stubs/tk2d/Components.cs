// Small working replacement of the 2D Toolkit components the game's scripts use, not 2D Toolkit
// itself: camera zoom, sprite animator, UI item with its click, text mesh and hover button.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor { get; set; } = 1f;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	/// <summary>
	/// A click, as a touch or the mouse would raise it.
	/// </summary>
	public void SimulateClick()
	{
		OnClick?.Invoke();
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";

	/// <summary>
	/// The text as last committed to the mesh.
	/// </summary>
	public string shownText { get; private set; } = "";

	public void Commit()
	{
		shownText = text;
	}
}

public class tk2dUIUpDownHoverButton : MonoBehaviour
{
}
