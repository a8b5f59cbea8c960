// Stand-in for the EZGUI library's sprites and controls (SpriteRoot, PackedSprite, SpriteText, UIButton,
// UIRadioBtn, UIStateToggleBtn, UIProgressBar, UISlider, UIScrollKnob, UITextField): they keep their real
// state and call the delegates the game registers when input arrives (see EZHostInput).
// POINTER_INFO, IUIContainer and the EZ*Delegate types are declared in src/Enumeration.cs; its sprite-atlas
// delegates also name UnityEditor's TextureImporterSettings, which stands here as an empty holder.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IEZDragDrop
{
}

public interface IKeyFocusable
{
}

public interface IUIObject
{
    GameObject gameObject { get; }
    Transform transform { get; }
    string name { get; set; }
    bool controlIsEnabled { get; set; }
    IUIContainer Container { get; set; }
}

public interface IUIListObject : IUIObject
{
    int Index { get; set; }
}

[Flags]
public enum ControlCopyFlags
{
    None = 0,
    Transitions = 1,
    Appearance = 2,
    Sound = 4,
    Text = 8,
    Settings = 16,
    State = 32,
    Invocation = 64,
    DragDrop = 128,
    All = 255
}

public class EZAnimation
{
    public enum EASING_TYPE { Linear, QuadraticIn, QuadraticOut, QuadraticInOut, Spring }
}

public class EZDragDropParams
{
    public EZDragDropEvent evt;
    public IUIObject dragObj;
    public POINTER_INFO ptr;
}

public class CSpriteFrame
{
    public Rect uvs;
}

public class TextureAnim
{
    public string name = "";
    public CSpriteFrame[] spriteFrames = new CSpriteFrame[0];
}

public class UVAnimation
{
    public string name = "";
    public int frameCount = 1;

    public int GetFrameCount()
    {
        return frameCount;
    }
}

// The animations a sprite's prefab would hold; a missing one is made on first look-up.
public class UVAnimationList
{
    private readonly List<UVAnimation> m_list = new List<UVAnimation>();

    public UVAnimation this[int index]
    {
        get
        {
            while (m_list.Count <= index)
                m_list.Add(new UVAnimation());
            return m_list[index];
        }
    }

    public int Length { get { return m_list.Count; } }
}

public class TextureImporterSettings
{
}

public class UIPanelManager : MonoBehaviour
{
}

public class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }

    public Color color = Color.white;
    public float width;
    public float height;
    public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
    [NonSerialized] public Camera renderCamera;
    [SerializeField] protected bool m_hidden;

    public Color Color
    {
        get { return color; }
        set { SetColor(value); }
    }

    public Camera RenderCamera
    {
        get { return renderCamera; }
        set { renderCamera = value; }
    }

    /// <summary>
    /// This stub only stores the colour; EZGUI's SpriteRoot also writes it into the sprite mesh's
    /// vertex colours.
    /// </summary>
    public virtual void SetColor(Color c)
    {
        color = c;
    }

    /// <summary>
    /// Only the fields change here; EZGUI's SetSize also rebuilds the sprite's mesh to the new
    /// size.
    /// </summary>
    public void SetSize(float w, float h)
    {
        width = w;
        height = h;
    }

    /// <summary>
    /// Only a flag here; EZGUI's Hide also turns the sprite's renderer off.
    /// </summary>
    public virtual void Hide(bool tf)
    {
        m_hidden = tf;
    }

    public bool IsHidden()
    {
        return m_hidden;
    }

    public virtual void Copy(SpriteRoot s)
    {
        color = s.color;
        width = s.width;
        height = s.height;
        anchor = s.anchor;
        renderCamera = s.renderCamera;
    }
}

public class PackedSprite : SpriteRoot
{
    private UVAnimationList m_animations;
    private int m_curAnim = -1;
    private bool m_animating;

    public UVAnimationList animations
    {
        get { return m_animations ?? (m_animations = new UVAnimationList()); }
    }

    public int CurAnimIndex { get { return m_curAnim; } }

    public bool IsAnimating()
    {
        return m_animating;
    }

    public void PlayAnim(int index)
    {
        PlayAnim(index, 0);
    }

    /// <summary>
    /// The frame argument is ignored and no frames advance, so the sprite stays "animating" until
    /// StopAnim. EZGUI's PackedSprite steps through the animation's frames and ends it when its
    /// cycles run out.
    /// </summary>
    public void PlayAnim(int index, int frame)
    {
        m_curAnim = index;
        m_animating = true;
    }

    public void StopAnim()
    {
        m_animating = false;
    }

    public void SetState(int index)
    {
        PlayAnim(index);
    }
}

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Material fontMaterial;
    private TextAsset m_font;
    public float characterSize = 1f;
    public float characterSpacing = 1f;
    public float maxWidth;

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public TextAsset font
    {
        get { return m_font ?? (m_font = new TextAsset()); }
        set { m_font = value; }
    }

    public Color Color
    {
        get { return color; }
        set { SetColor(value); }
    }

    /// <summary>
    /// Only stored here; EZGUI's SpriteText also recolours its text mesh.
    /// </summary>
    public void SetColor(Color c)
    {
        color = c;
    }

    public void SetCharacterSize(float size)
    {
        characterSize = size;
    }

    public void SetFont(TextAsset newFont, Material newMaterial)
    {
        font = newFont;
        fontMaterial = newMaterial;
    }
}

// Common base of the controls: enabled state, text, delegates and the tap handling of the library.
public class AutoSpriteControlBase : SpriteRoot, IUIObject
{
    public string text = "";
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    public float delay;
    [SerializeField] protected bool m_controlIsEnabled = true;
    protected bool deleted;
    protected EZValueChangedDelegate changeDelegate;
    protected EZInputDelegate inputDelegate;
    private IUIContainer m_container;

    public virtual string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public virtual bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { m_controlIsEnabled = value; }
    }

    public IUIContainer Container
    {
        get { return m_container ?? EZHostInput.FindInParents<IUIContainer>(transform.parent); }
        set { m_container = value; }
    }

    public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }
    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }
    public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate -= del; }
    public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }
    public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
    public void RemoveInputDelegate(EZInputDelegate del) { inputDelegate -= del; }

    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (deleted || !m_controlIsEnabled || IsHidden())
            return;
        if (inputDelegate != null)
            inputDelegate(ref ptr);
        if (ptr.evt != whenToInvoke)
            return;
        UIScrollList list = EZHostInput.FindInParents<UIScrollList>(transform.parent);
        if (list != null)
            list.DidClick(this);
        OnTapped();
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
        if (list != null)
            list.ValueChanged();
    }

    // What the control does on its invoke event; the plain control reports a change.
    protected virtual void OnTapped()
    {
        ValueChanged();
    }

    internal void ValueChanged()
    {
        if (changeDelegate != null)
            changeDelegate(this);
    }

    public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
    {
        base.Copy(s);
        AutoSpriteControlBase c = s as AutoSpriteControlBase;
        if (c == null)
            return;
        if ((flags & ControlCopyFlags.Text) != 0)
            text = c.text;
        if ((flags & ControlCopyFlags.Invocation) != 0)
        {
            scriptWithMethodToInvoke = c.scriptWithMethodToInvoke;
            methodToInvoke = c.methodToInvoke;
            whenToInvoke = c.whenToInvoke;
            delay = c.delay;
        }
        if ((flags & ControlCopyFlags.State) != 0)
            m_controlIsEnabled = c.m_controlIsEnabled;
    }

    public override void Copy(SpriteRoot s)
    {
        Copy(s, ControlCopyFlags.All);
    }

    protected virtual void OnDestroy()
    {
        deleted = true;
    }

    // One line of EZHostInput.Describe: the control's text and state.
    public virtual string Describe()
    {
        return "\"" + text + "\"";
    }
}

public class UIButton : AutoSpriteControlBase
{
    public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

    public bool repeat;
    protected CONTROL_STATE m_ctrlState;

    public CONTROL_STATE controlState { get { return m_ctrlState; } }

    public override bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set
        {
            m_controlIsEnabled = value;
            m_ctrlState = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED;
        }
    }

    public void SetControlState(CONTROL_STATE s)
    {
        m_ctrlState = s;
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (!deleted && m_controlIsEnabled && !IsHidden())
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
                m_ctrlState = CONTROL_STATE.ACTIVE;
            else if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_CHANGE && ptr.evt != POINTER_INFO.INPUT_EVENT.MOVE)
                m_ctrlState = CONTROL_STATE.NORMAL;
        }
        base.OnInput(ref ptr);
    }

    public static UIButton Create(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        return go.AddComponent<UIButton>();
    }

    public static UIButton Create(string name, Vector3 pos, Quaternion rotation)
    {
        UIButton b = Create(name, pos);
        b.transform.rotation = rotation;
        return b;
    }
}

public class UIScrollKnob : UIButton
{
}

// Radio buttons of one group (the same parent, or the same radioGroup number) keep one on.
public class UIRadioBtn : AutoSpriteControlBase
{
    private static readonly List<UIRadioBtn> s_all = new List<UIRadioBtn>();

    public int radioGroup;
    public bool useParentForGrouping = true;
    [SerializeField] private bool m_value;

    public bool Value
    {
        get { return m_value; }
        set { SetValue(value, true); }
    }

    // Sets the value and pops the rest of the group; the change delegates only when asked.
    public void SetValueRSC(bool value, bool callDelegate = false)
    {
        SetValue(value, callDelegate);
    }

    private void SetValue(bool value, bool notify)
    {
        bool changed = m_value != value;
        m_value = value;
        if (value)
        {
            s_all.RemoveAll(r => r == null);
            foreach (UIRadioBtn other in s_all.ToArray())
            {
                if (other != this && other.m_value && InGroupWith(other))
                    other.SetValue(false, notify);
            }
            if (!s_all.Contains(this))
                s_all.Add(this);
        }
        if (changed && notify)
            ValueChanged();
    }

    private bool InGroupWith(UIRadioBtn other)
    {
        if (useParentForGrouping || other.useParentForGrouping)
            return useParentForGrouping && other.useParentForGrouping && transform.parent == other.transform.parent;
        return radioGroup == other.radioGroup;
    }

    protected override void OnTapped()
    {
        Value = true;
    }

    protected virtual void Awake()
    {
        if (m_value && !s_all.Contains(this))
            s_all.Add(this);
    }

    public override string Describe()
    {
        return base.Describe() + (Value ? " on" : " off");
    }
}

// A button that steps through named states; a state asked for by a name not yet known is added.
public class UIStateToggleBtn : AutoSpriteControlBase
{
    public enum eState { OFF, ON }
    public enum eInfoStates { RESTING, INFO }

    [SerializeField] private List<string> m_stateNames = new List<string>();
    [SerializeField] private int m_curState;

    public int StateNum { get { return m_curState; } }

    public int GetToggleState()
    {
        return m_curState;
    }

    public void SetToggleState(int s)
    {
        SetToggleState(s, false);
    }

    /// <summary>
    /// suppressTransition is ignored and only the state index changes, whereas EZGUI's toggle
    /// button also runs or suppresses that state's transitions.
    /// </summary>
    public void SetToggleState(int s, bool suppressTransition)
    {
        while (m_stateNames.Count <= s)
            m_stateNames.Add(m_stateNames.Count.ToString());
        m_curState = s;
    }

    public void SetToggleState(string stateName)
    {
        SetToggleState(stateName, false);
    }

    public void SetToggleState(string stateName, bool suppressTransition)
    {
        int i = m_stateNames.IndexOf(stateName);
        if (i < 0)
        {
            i = m_stateNames.Count;
            m_stateNames.Add(stateName);
        }
        m_curState = i;
    }

    protected override void OnTapped()
    {
        m_curState = (m_curState + 1) % Mathf.Max(2, m_stateNames.Count);
        ValueChanged();
    }

    public override string Describe()
    {
        string n = m_curState < m_stateNames.Count ? m_stateNames[m_curState] : m_curState.ToString();
        return base.Describe() + " state " + n;
    }
}

public class UIProgressBar : AutoSpriteControlBase
{
    [SerializeField] private float m_value;

    public float Value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }

    public override string Describe()
    {
        return base.Describe() + " value " + m_value;
    }
}

public class UISlider : AutoSpriteControlBase
{
    [SerializeField] private float m_value;
    private UIScrollKnob m_knob;

    public float Value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }

    public UIScrollKnob GetKnob()
    {
        if (m_knob == null)
        {
            GameObject go = new GameObject(name + " - Knob");
            go.transform.parent = transform;
            m_knob = go.AddComponent<UIScrollKnob>();
        }
        return m_knob;
    }

    // A value set by input (EZHostInput.Type): the knob's and the slider's delegates are told.
    public void SetValueByInput(float v)
    {
        Value = v;
        GetKnob().ValueChanged();
        ValueChanged();
    }

    public override string Describe()
    {
        return base.Describe() + " value " + m_value;
    }
}

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
    public delegate string ValidationDelegate(UITextField field, string text, ref int insertionPoint);
    public delegate void FocusDelegate(UITextField field);

    public int maxLength;
    private ValidationDelegate m_validate;
    private FocusDelegate m_focus;
    private EZKeyboardCommitDelegate m_commit;

    public void SetValidationDelegate(ValidationDelegate del) { m_validate = del; }
    public void SetFocusDelegate(FocusDelegate del) { m_focus = del; }
    public void SetCommitDelegate(EZKeyboardCommitDelegate del) { m_commit = del; }

    protected override void OnTapped()
    {
        if (m_focus != null)
            m_focus(this);
    }

    // Typed text as the keyboard delivers it: capped, validated, then changed and committed.
    public void TypeText(string input)
    {
        OnTapped();
        string s = input ?? "";
        if (maxLength > 0 && s.Length > maxLength)
            s = s.Substring(0, maxLength);
        int insertion = s.Length;
        if (m_validate != null)
            s = m_validate(this, s, ref insertion);
        Text = s;
        ValueChanged();
        if (m_commit != null)
            m_commit(this);
    }
}
