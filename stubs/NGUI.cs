// Stand-in for NGUI, the UI kit: widgets keep their state (nothing is drawn) and tweens run on unscaled frame time.
// Not NGUI's code; written from the game's callers.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIAtlas : MonoBehaviour { }

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor;
	public Color hover;
	public Color pressed;
}

// Flips through the sprite's frames when drawn; there is no drawing here.
public class UISpriteAnimation : MonoBehaviour
{
	public void ResetToBeginning() { }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	float factor;

	// Rewinds and applies the start value.
	public void ResetToBeginning()
	{
		factor = 0f;
		Sample(0f);
	}

	void Update()
	{
		factor += duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		if (style == Style.Once && factor >= 1f)
		{
			factor = 1f;
			enabled = false;
		}
		else if (style == Style.Loop)
			factor %= 1f;
		else if (style == Style.PingPong)
			factor %= 2f;
		Sample(factor > 1f ? 2f - factor : factor);
	}

	void Sample(float at)
	{
		OnUpdate(animationCurve.Evaluate(at));
	}

	protected abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float value) { transform.localPosition = Vector3.LerpUnclamped(from, to, value); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float value) { transform.localScale = Vector3.LerpUnclamped(from, to, value); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float value) { transform.eulerAngles = Vector3.LerpUnclamped(from, to, value); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float value) { GetComponent<UIWidget>().color = Color.LerpUnclamped(from, to, value); }
}

// Fades the sprite or label on its object, else the panel.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float value)
	{
		float alpha = from + (to - from) * value;
		if (GetComponent<UIWidget>() != null)
			GetComponent<UIWidget>().alpha = alpha;
		else if (GetComponent<UIPanel>() != null)
			GetComponent<UIPanel>().alpha = alpha;
	}
}
