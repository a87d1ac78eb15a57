// Stand-in for NGUI (global namespace): widgets and panels that hold their state, the UI root and
// camera, text input, and tweens that move their value over the frames and, when done, send
// callWhenFinished to eventReceiver. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
	/// <summary>
	/// Does nothing in this stub, unlike NGUI, which resizes the widget to the native size of its
	/// sprite or texture.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Shader shader;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 baseClipRegion;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIInput : MonoBehaviour
{
	public string text = "";
}

/// <summary>Gates the host's taps: with useMouse and useTouch off, a tap reaches nothing.</summary>
public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
}

/// <summary>
/// Has no behaviour here, unlike NGUI, where it tints its widget on hover and press.
/// </summary>
public class UIButtonColor : MonoBehaviour { }

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	[SerializeField] float m_Elapsed;

	/// <summary>How far the tween has come, 0 to 1, before easing.</summary>
	public float tweenFactor { get; private set; }

	protected void Restart(float newDuration)
	{
		duration = newDuration;
		m_Elapsed = 0f;
		tweenFactor = 0f;
		enabled = true;
		if (newDuration <= 0f)
		{
			Sample(1f);
			enabled = false;
		}
	}

	void Update()
	{
		m_Elapsed += Time.deltaTime;
		if (m_Elapsed < delay) return;
		// Frames add up in floats: a factor within a hair of the end counts as the end.
		float t = duration > 0f ? (m_Elapsed - delay) / duration : 1f;
		if (Mathf.Abs(t - Mathf.Round(t)) < 1E-04f) t = Mathf.Round(t);
		bool finished = false;
		if (style == Style.Once)
		{
			finished = t >= 1f;
			t = Mathf.Clamp01(t);
		}
		else if (style == Style.Loop) t -= Mathf.Floor(t);
		else
		{
			t -= Mathf.Floor(t / 2f) * 2f;
			if (t > 1f) t = 2f - t;
		}
		tweenFactor = t;
		Sample(t);
		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Sets the value for a factor: eased by the method, then shaped by the curve.</summary>
	public void Sample(float factor)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
		else if (method == Method.EaseInOut) v = v - Mathf.Sin(v * 2f * Mathf.PI) / (2f * Mathf.PI);
		else if (method == Method.BounceIn) v = 1f - Bounce(1f - v);
		else if (method == Method.BounceOut) v = Bounce(v);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(v) : v);
	}

	static float Bounce(float v)
	{
		if (v < 1f / 2.75f) return 7.5625f * v * v;
		if (v < 2f / 2.75f) { v -= 1.5f / 2.75f; return 7.5625f * v * v + 0.75f; }
		if (v < 2.5f / 2.75f) { v -= 2.25f / 2.75f; return 7.5625f * v * v + 0.9375f; }
		v -= 2.625f / 2.75f;
		return 7.5625f * v * v + 0.984375f;
	}

	protected abstract void OnUpdate(float factor);

	protected static T Prepare<T>(GameObject go) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		return tween != null ? tween : go.AddComponent<T>();
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Prepare<TweenPosition>(go);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.Restart(duration);
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Prepare<TweenScale>(go);
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.Restart(duration);
		return tween;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}

/// <summary>Fades the widget on its object, or else its panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Prepare<TweenAlpha>(go);
		tween.from = tween.value;
		tween.to = alpha;
		tween.Restart(duration);
		return tween;
	}
}
