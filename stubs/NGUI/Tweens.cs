// Stand-in for the NGUI library's tweens (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha),
// EventDelegate and NGUITools.GetWorldCorners: an enabled tween moves its value from `from` to `to` over
// `duration` seconds (after `delay`) frame by frame, then calls its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_callback;
    public bool oneShot;

    public EventDelegate(Callback call)
    {
        m_callback = call;
    }

    public void Execute()
    {
        if (m_callback != null)
            m_callback();
    }

    public override bool Equals(object obj)
    {
        EventDelegate d = obj as EventDelegate;
        if (d != null)
            return Equals(d.m_callback, m_callback);
        return obj is Callback && Equals(obj, m_callback);
    }

    public override int GetHashCode()
    {
        return m_callback == null ? 0 : m_callback.GetHashCode();
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate d in list.ToArray())
        {
            d.Execute();
            if (d.oneShot)
                list.Remove(d);
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public static UITweener current;

    public Style style = Style.Once;
    public Method method = Method.Linear;
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private bool m_started;
    private float m_delayLeft;
    private float m_factor;
    private float m_sign = 1f;

    public float tweenFactor
    {
        get { return m_factor; }
        set { m_factor = Mathf.Clamp01(value); }
    }

    protected virtual void Start()
    {
        Update();
    }

    protected virtual void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!m_started)
        {
            m_started = true;
            m_delayLeft = delay;
            dt = 0f;
        }
        if (m_delayLeft > 0f)
        {
            m_delayLeft -= dt;
            if (m_delayLeft > 0f)
                return;
            dt = -m_delayLeft;
        }
        m_factor += duration > 0f ? m_sign * dt / duration : m_sign;
        bool finished = false;
        if (style == Style.Loop)
        {
            m_factor -= Mathf.FloorToInt(m_factor);
        }
        else if (style == Style.PingPong)
        {
            if (m_factor > 1f)
            {
                m_factor = 2f - m_factor;
                m_sign = -m_sign;
            }
            else if (m_factor < 0f)
            {
                m_factor = -m_factor;
                m_sign = -m_sign;
            }
            m_factor = Mathf.Clamp01(m_factor);
        }
        else if ((m_sign > 0f && m_factor >= 1f) || (m_sign < 0f && m_factor <= 0f))
        {
            m_factor = Mathf.Clamp01(m_factor);
            finished = true;
        }
        Sample(m_factor, finished);
        if (finished)
        {
            enabled = false;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = before;
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
            f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
        else if (method == Method.EaseOut)
            f = Mathf.Sin(0.5f * Mathf.PI * f);
        else if (method == Method.EaseInOut)
            f = f - Mathf.Sin(f * 2f * Mathf.PI) / (2f * Mathf.PI);
        // NGUI passes the eased factor through the tween's animationCurve before OnUpdate. This
        // stub has no curve and passes the factor as is.
        OnUpdate(f, isFinished);
    }

    /// <summary>
    /// NGUI's Play also calls Update at once. When the tween was disabled, it also restarts the
    /// start delay. This stub only sets the direction and enables the tween. So the tween first
    /// moves on the next frame, and a replay waits no delay unless ResetToBeginning ran first.
    /// </summary>
    public void Play(bool forward)
    {
        m_sign = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// NGUI plays in reverse whenever the factor is above zero. This stub flips the last direction
    /// instead. For example, after ResetToBeginning on a forward tween (factor 0, sign +1), this
    /// stub plays in reverse, where NGUI would play forward.
    /// </summary>
    public void Toggle()
    {
        Play(m_sign < 0f);
    }

    public void ResetToBeginning()
    {
        m_started = false;
        m_factor = m_sign < 0f ? 1f : 0f;
        Sample(m_factor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(del));
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    /// <summary>
    /// NGUI's EventDelegate.Add skips a delegate equal to one already in the list. This stub and
    /// the overload below add it again, so it runs once per copy.
    /// </summary>
    public void AddOnFinished(EventDelegate.Callback del)
    {
        onFinished.Add(new EventDelegate(del));
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }

    public virtual void SetStartToCurrentValue()
    {
    }

    public virtual void SetEndToCurrentValue()
    {
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
                transform.position = value;
            else
                transform.localPosition = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor));
    }

    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
    public override void SetEndToCurrentValue() { to = value.eulerAngles; }
}

// The alpha goes to the object's sprite or text colour, or else its renderer's material colour.
public class TweenAlpha : UITweener
{
    [Range(0f, 1f)] public float from = 1f;
    [Range(0f, 1f)] public float to = 1f;
    private float m_alpha = 1f;

    public float value
    {
        // NGUI reads the alpha back from the widget, sprite renderer or material. This stub
        // returns the last value set here, which starts at 1, so SetStartToCurrentValue misses any
        // alpha set by other code.
        get { return m_alpha; }
        set
        {
            m_alpha = value;
            SpriteRoot sprite = EZHostInput.FindOn<SpriteRoot>(gameObject);
            SpriteText text = EZHostInput.FindOn<SpriteText>(gameObject);
            if (sprite != null)
                sprite.SetColor(new Color(sprite.color.r, sprite.color.g, sprite.color.b, value));
            if (text != null)
                text.SetColor(new Color(text.color.r, text.color.g, text.color.b, value));
            if (sprite != null || text != null)
                return;
            foreach (Renderer r in EZHostInput.ComponentsOn<Renderer>(gameObject))
            {
                if (r.sharedMaterial != null)
                {
                    Color c = r.material.color;
                    c.a = value;
                    r.material.color = c;
                }
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public static class NGUITools
{
    // The corners of the camera's view at its near plane: bottom-left, top-left, top-right, bottom-right.
    public static Vector3[] GetWorldCorners(Camera cam)
    {
        // NGUI's one-argument GetWorldCorners takes its corners halfway between the near and far
        // clip planes. This stub uses the near plane, which gives a smaller quad on a perspective
        // camera.
        float d = cam.nearClipPlane;
        return new Vector3[]
        {
            cam.ScreenToWorldPoint(new Vector3(0f, 0f, d)),
            cam.ScreenToWorldPoint(new Vector3(0f, Screen.height, d)),
            cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, d)),
            cam.ScreenToWorldPoint(new Vector3(Screen.width, 0f, d))
        };
    }
}
