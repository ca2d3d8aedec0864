// Stand-in for NGUI 2 (the game's UI plug-in): widgets that hold their state (a label's text, a
// sprite's name, a slider's value, a colour), the image button's sprite swap, tweens that run over
// their time, the typewriter, and UIButtonMessage, the button-to-method wiring a scene gives a
// button. Nothing is drawn; NGUI's camera sends OnPress/OnClick, here from the start's `click`.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>Holds its value (0..1); a change is sent to functionName on eventReceiver with the new value, as NGUI 2 does.</summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Swaps its target sprite between the normal, hover and pressed names.</summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "", hoverSprite = "", pressedSprite = "";
	public bool isEnabled = true;
	void SetSprite(string sprite) { if (isEnabled && target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite; }
	public void OnHover(bool isOver) { SetSprite(isOver ? hoverSprite : normalSprite); }
	void OnPress(bool pressed) { SetSprite(pressed ? pressedSprite : normalSprite); }
}

public class UIButtonSound : MonoBehaviour { }

/// <summary>Calls functionName on target (its own object when none) with the button as argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed)
	{
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		var to = target == null ? gameObject : target;
		if (includeChildren)
			foreach (var t in to.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICamera : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	public Transform cachedTransform { get { return transform; } }
}

public class UIDraggablePanel : MonoBehaviour { }

public class SpringPanel : MonoBehaviour { }

/// <summary>The child of its object that sits nearest the panel's centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject
	{
		get
		{
			var panel = transform.parent == null ? transform : transform.parent;
			GameObject best = null;
			float bestDistance = float.MaxValue;
			foreach (Transform child in transform)
			{
				if (!child.gameObject.activeSelf) continue;
				float d = Vector3.Distance(child.position, panel.position);
				if (d < bestDistance) { bestDistance = d; best = child.gameObject; }
			}
			return best;
		}
	}
}

/// <summary>Writes its label's text out at charsPerSecond, then removes itself.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;
	UILabel label;
	string full;
	float shown;

	void Update()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
			if (label == null) { enabled = false; return; }
			full = label.text;
			shown = 0f;
			label.text = "";
		}
		shown += charsPerSecond * Time.deltaTime;
		int count = Mathf.Min(full.Length, (int)shown);
		label.text = full.Substring(0, count);
		if (count >= full.Length) Destroy(this);
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;
}

public class UITweener : MonoBehaviour
{
	public float duration = 1f, delay;
	protected float elapsed;
	public void Reset() { elapsed = 0f; Sample(0f); }
	protected virtual void Sample(float factor) { }
	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
		Sample(t);
		if (t >= 1f) enabled = false;
	}
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		var tw = go.GetComponent<T>() ?? go.AddComponent<T>();
		tw.duration = duration;
		tw.elapsed = 0f;
		tw.enabled = true;
		return tw;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from, to;
	protected override void Sample(float f)
	{
		var w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		var w = go.GetComponent<UIWidget>();
		var tw = Begin<TweenColor>(go, duration);
		tw.from = w == null ? Color.white : w.color;
		tw.to = color;
		if (duration <= 0f) tw.Sample(1f);
		return tw;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Sample(float f)
	{
		var w = GetComponent<UIWidget>();
		if (w != null) w.alpha = Mathf.Lerp(from, to, f);
	}
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var w = go.GetComponent<UIWidget>();
		var tw = Begin<TweenAlpha>(go, duration);
		tw.from = w == null ? 1f : w.alpha;
		tw.to = alpha;
		if (duration <= 0f) tw.Sample(1f);
		return tw;
	}
}
