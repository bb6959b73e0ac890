// Stand-in for NGUI (Tasharen's UI plug-in for Unity): the widgets, buttons, bars, tables and tweens that
// the game's scripts use. Nothing is drawn and no layout is computed; the host calls button handlers itself.
// A tween plays over `duration` after `delay` (unscaled time), then sends `callWhenFinished` to `eventReceiver`.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public int absolute;
	}

	public Color color = Color.white;
	public int depth;
	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public void UpdateNGUIText() { }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.gray;
	public bool isEnabled = true;

	// tints the button's widget with its normal or disabled colour
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = shouldBeEnabled ? defaultColor : disabledColor;
	}
}

public class UIPanel : MonoBehaviour { }

public class UITable : MonoBehaviour
{
	public void Reposition() { }
}

public class UIScrollView : MonoBehaviour { }

public class UIToggle : MonoBehaviour
{
	public bool value;
	public System.Action onChange;	// what the inspector's On Value Change list calls; NGUI calls it once as the toggle starts

	void Start()
	{
		if (onChange != null) onChange();
	}
}

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public System.Action onChange;	// what the inspector's On Value Change list calls
	float amount = 1f;
	public float value
	{
		get { return amount; }
		set
		{
			float before = amount;
			amount = Mathf.Clamp01(value);
			if (amount != before && onChange != null) onChange();
		}
	}
}

public class UISlider : UIProgressBar { }

public class UISpriteAnimation : MonoBehaviour
{
	public int frames;
	public void Reset() { }
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float factor;
	float direction = 1f;
	float startAt = -1f;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}
	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0f : 1f;
		startAt = -1f;
		Sample(factor);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (startAt < 0) startAt = now + delay;
		if (now < startAt) return;
		float delta = Time.unscaledDeltaTime;
		factor = Mathf.Clamp01(factor + direction * (duration > 0 ? delta / duration : 1f));
		Sample(factor);
		if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
		{
			enabled = false;
			startAt = -1f;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// a copy of the prefab under the parent, at the parent's origin, on the parent's layer
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}
}
