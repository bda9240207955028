// Stand-in for the NGUI plug-in: widgets, labels, tweens, grid, bars, button, input, the touch
// camera and NGUITools. Nothing is drawn; each keeps the state the game and the host read.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>Plays at once: forward ends at the "to" value, reverse at the "from" value.</summary>
public abstract class UITweener : MonoBehaviour
{
	/// <summary>True after PlayForward, false after PlayReverse.</summary>
	public bool playedForward { get; private set; }

	public void PlayForward ()
	{
		playedForward = true;
		Apply (true);
	}

	public void PlayReverse ()
	{
		playedForward = false;
		Apply (false);
	}

	protected abstract void Apply (bool forward);
}

public class TweenAlpha : UITweener
{
	public float from = 0, to = 1;

	public float value {
		get { var w = GetComponent<UIWidget> (); return w == null ? 0 : w.alpha; }
		set { var w = GetComponent<UIWidget> (); if (w != null) w.alpha = value; }
	}

	protected override void Apply (bool forward) { value = forward ? to : from; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Apply (bool forward) { transform.localPosition = forward ? to : from; }
}

/// <summary>Lays its active children out in one column, sorted by name.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 50;

	public void Reposition ()
	{
		var children = Enumerable.Range (0, transform.childCount).Select (transform.GetChild).Where (t => t.gameObject.activeSelf).OrderBy (t => t.name, System.StringComparer.Ordinal).ToArray ();
		for (var i = 0; i < children.Length; i++)
			children [i].localPosition = new Vector3 (0, -i * cellHeight, 0);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public float value;

	/// <summary>Redraws the bar for its value; there is nothing to draw here.</summary>
	public void ForceUpdate () { }
}

public class UIScrollBar : UIProgressBar
{
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

/// <summary>The touch that NGUI is handling, set by the host before it sends a touch.</summary>
public class UICamera : MonoBehaviour
{
	public class TouchState
	{
		public Vector2 pos;
	}

	public static TouchState currentTouch = new TouchState ();
	public static Camera currentCamera;
}

public static class NGUITools
{
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate (prefab, parent.transform.position, Quaternion.identity);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>Sizes the object's collider to its widgets; without renderers there is nothing to size.</summary>
	public static void UpdateWidgetCollider (GameObject go) { }
}
