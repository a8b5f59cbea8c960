// Stand-in for the EZGUI library's UIManager and EZScreenPlacement, and (stand-in only) EZHostInput, through
// which the host delivers a tap or typed text to a control and lists the controls on screen.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public enum RAY_ACTIVE_STATE { Inactive, Momentary, Constant }

    private static UIManager s_instance;

    public bool blockInput;
    public bool oneTouchOnly;
    private RAY_ACTIVE_STATE m_rayActive = RAY_ACTIVE_STATE.Inactive;

    public static UIManager instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new GameObject("UIManager").AddComponent<UIManager>();
            return s_instance;
        }
    }

    public static bool Exists()
    {
        return s_instance != null;
    }

    public RAY_ACTIVE_STATE RayActive
    {
        get { return m_rayActive; }
        set { m_rayActive = value; }
    }

    private void Awake()
    {
        if (s_instance == null)
            s_instance = this;
    }
}

// Places its object at a screen position, relative to the screen's edges, through the render camera.
public class EZScreenPlacement : MonoBehaviour
{
    public enum HORIZONTAL_ALIGN { NONE, SCREEN_LEFT, SCREEN_RIGHT, SCREEN_CENTER, OBJECT }
    public enum VERTICAL_ALIGN { NONE, SCREEN_TOP, SCREEN_BOTTOM, SCREEN_CENTER, OBJECT }

    public class RelativeTo
    {
        public HORIZONTAL_ALIGN horizontal = HORIZONTAL_ALIGN.SCREEN_LEFT;
        public VERTICAL_ALIGN vertical = VERTICAL_ALIGN.SCREEN_TOP;
    }

    [System.NonSerialized] public Camera renderCamera;
    public Vector3 screenPos = Vector3.forward;
    public RelativeTo relativeTo = new RelativeTo();

    public Camera RenderCamera
    {
        get { return renderCamera; }
        set { renderCamera = value; }
    }

    public void PositionOnScreen()
    {
        Camera cam = renderCamera;
        if (cam == null)
            return;
        Vector3 p = screenPos;
        if (relativeTo.horizontal == HORIZONTAL_ALIGN.SCREEN_RIGHT)
            p.x += Screen.width;
        else if (relativeTo.horizontal == HORIZONTAL_ALIGN.SCREEN_CENTER)
            p.x += Screen.width / 2f;
        if (relativeTo.vertical == VERTICAL_ALIGN.SCREEN_TOP)
            p.y = Screen.height - p.y;
        else if (relativeTo.vertical == VERTICAL_ALIGN.SCREEN_CENTER)
            p.y += Screen.height / 2f;
        transform.position = cam.ScreenToWorldPoint(p);
    }
}

public static class EZHostInput
{
    // The object's components of type T, without creating one.
    public static List<T> ComponentsOn<T>(GameObject go) where T : class
    {
        List<T> list = new List<T>();
        if (go != null)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c != null && c is T)
                    list.Add(c as T);
            }
        }
        return list;
    }

    public static T FindOn<T>(GameObject go) where T : class
    {
        List<T> list = ComponentsOn<T>(go);
        return list.Count > 0 ? list[0] : null;
    }

    public static T FindInParents<T>(Transform from) where T : class
    {
        for (Transform t = from; t != null; t = t.parent)
        {
            T found = FindOn<T>(t.gameObject);
            if (found != null)
                return found;
        }
        return null;
    }

    private static AutoSpriteControlBase Control(GameObject target)
    {
        AutoSpriteControlBase c = FindOn<AutoSpriteControlBase>(target);
        if (c == null || !target.activeInHierarchy || !c.controlIsEnabled || c.IsHidden())
            return null;
        if (UIManager.Exists() && UIManager.instance.blockInput)
            return null;
        return c;
    }

    // A touch press and release on the control: its input delegates, then on the invoke event its
    // change delegates and its method invoke, as the library does.
    public static bool Tap(GameObject target)
    {
        AutoSpriteControlBase c = Control(target);
        if (c == null)
            return TapItem(target) || Touch(target);
        POINTER_INFO ptr = new POINTER_INFO();
        ptr.targetObject = target;
        ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
        c.OnInput(ref ptr);
        ptr.evt = c.whenToInvoke == POINTER_INFO.INPUT_EVENT.RELEASE || c.whenToInvoke == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ? c.whenToInvoke : POINTER_INFO.INPUT_EVENT.TAP;
        c.OnInput(ref ptr);
        return true;
    }

    // A list item without a control of its own: the list selects it and reports the change.
    private static bool TapItem(GameObject target)
    {
        UIListItemContainer item = FindOn<UIListItemContainer>(target);
        UIScrollList list = FindInParents<UIScrollList>(target.transform.parent);
        if (item == null || list == null || !target.activeInHierarchy || !item.controlIsEnabled || (UIManager.Exists() && UIManager.instance.blockInput))
            return false;
        list.DidClick(item);
        list.ValueChanged();
        return true;
    }

    // A fight control reads the device's touches: a finger down at its screen point, up the next frame.
    private static bool Touch(GameObject target)
    {
        ActionButton button = FindOn<ActionButton>(target);
        AnalogControl stick = FindOn<AnalogControl>(target);
        SpriteRoot sprite = FindOn<SpriteRoot>(target);
        if ((button == null && stick == null) || sprite == null || sprite.renderCamera == null || !target.activeInHierarchy)
            return false;
        EngineHost.Touch(sprite.renderCamera.WorldToScreenPoint(target.transform.position));
        return button != null ? button.ControlIsEnabled : stick.ControlIsEnabled;
    }

    // Text typed into a UITextField, or a value (0..1) set on a UISlider.
    public static bool Type(GameObject target, string text)
    {
        AutoSpriteControlBase c = Control(target);
        UITextField field = c as UITextField;
        UISlider slider = c as UISlider;
        float v;
        if (field != null)
            field.TypeText(text);
        else if (slider != null && float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
            slider.SetValueByInput(v);
        else
            return false;
        return true;
    }

    // One line per active text or control under root: path, type, text and state.
    public static string Describe(GameObject root)
    {
        StringBuilder sb = new StringBuilder();
        if (root != null)
            Describe(root.transform, sb);
        return sb.ToString().TrimEnd('\n');
    }

    private static void Describe(Transform t, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        foreach (MonoBehaviour mb in ComponentsOn<MonoBehaviour>(t.gameObject))
        {
            string state = null;
            if (mb is AutoSpriteControlBase)
            {
                AutoSpriteControlBase c = (AutoSpriteControlBase)mb;
                state = c.Describe() + (c.controlIsEnabled ? "" : " disabled");
            }
            else if (mb is SpriteText)
                state = "\"" + ((SpriteText)mb).Text + "\"";
            else if (mb is ActionButton || mb is AnalogControl)
                state = (mb is ActionButton ? ((ActionButton)mb).ControlIsEnabled : ((AnalogControl)mb).ControlIsEnabled) ? "enabled" : "disabled";
            else if (mb is UIScrollList)
                state = ((UIScrollList)mb).Count + " items at " + ((UIScrollList)mb).ScrollPosition;
            if (state != null)
                sb.Append(PathOf(t)).Append("  ").Append(mb.GetType().Name).Append("  ").Append(state).Append('\n');
        }
        for (int i = 0; i < t.childCount; i++)
            Describe(t.GetChild(i), sb);
    }

    // A name that siblings share is told by its place among them, from 1: NAME[2] (EngineHost.FindExisting reads it).
    public static string PathOf(Transform t)
    {
        string path = null;
        for (; t != null; t = t.parent)
        {
            List<Transform> named = new List<Transform>();
            if (t.parent == null)
                foreach (GameObject root in EngineHost.RootObjects())
                    named.Add(root.transform);
            else
                for (int i = 0; i < t.parent.childCount; i++)
                    named.Add(t.parent.GetChild(i));
            named.RemoveAll(x => x.name != t.name);
            string name = named.Count > 1 ? t.name + "[" + (named.FindIndex(x => ReferenceEquals(x, t)) + 1) + "]" : t.name;
            path = path == null ? name : name + "/" + path;
        }
        return path;
    }
}
