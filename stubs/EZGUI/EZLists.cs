// Stand-in for the EZGUI library's UIListItemContainer and UIScrollList: a list of items (create, add,
// insert, remove, get, clear), laid out along the list, with a scroll position, the item-snapped and
// value-changed delegates, and the last control clicked inside it; the items sit under the mover, its first child,
// but for the items placed in the prefab under the list, which enter it where they are.
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject, IUIContainer
{
    private int m_index;
    private bool m_controlIsEnabled = true;
    private IUIContainer m_container;

    public int Index
    {
        get { return m_index; }
        set { m_index = value; }
    }

    public bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { m_controlIsEnabled = value; }
    }

    public IUIContainer Container
    {
        get { return m_container ?? EZHostInput.FindInParents<IUIContainer>(transform.parent); }
        set { m_container = value; }
    }

    public void AddChild(GameObject go)
    {
        go.transform.parent = transform;
    }

    public void RemoveChild(GameObject go)
    {
        if (go.transform.parent == transform)
            go.transform.parent = null;
    }

    public void AddSubject(GameObject go)
    {
    }

    public void RemoveSubject(GameObject go)
    {
    }
}

public class UIScrollList : MonoBehaviour, IUIObject
{
    public enum ORIENTATION { HORIZONTAL, VERTICAL }
    public delegate void ItemSnappedDelegate(IUIListObject item);

    public ORIENTATION orientation = ORIENTATION.VERTICAL;
    public Vector2 viewableArea;
    public float itemSpacing;
    public bool touchScroll = true;
    private readonly List<IUIListObject> m_items = new List<IUIListObject>();
    private float m_scrollPos;
    private bool m_controlIsEnabled = true;
    private IUIContainer m_container;
    private IUIListObject m_selected;
    private IUIObject m_lastClicked;
    private UISlider m_slider;
    private EZValueChangedDelegate m_changeDelegate;
    private ItemSnappedDelegate m_snapDelegate;
    private int m_scrollTarget = -1;
    private float m_scrollFrom;
    private float m_scrollTo;
    private float m_scrollTime;
    private float m_scrollElapsed;

    public int Count { get { return m_items.Count; } }

    // The items sit under the list's first child, the mover.
    private Transform m_mover;

    void Awake()
    {
        Mover();
    }

    // The items placed in the prefab under the list enter it, in place, and show when it does.
    void OnEnable()
    {
        foreach (UIListItemContainer item in GetComponentsInChildren<UIListItemContainer>(true))
            if (!item.transform.IsChildOf(Mover()))
            {
                if (!m_items.Contains(item))
                    m_items.Add(item);
                item.gameObject.SetActive(true);
            }
        RepositionItems();
    }

    private Transform Mover()
    {
        if (m_mover == null)
        {
            m_mover = new GameObject("mover").transform;
            m_mover.parent = transform;
        }
        return m_mover;
    }

    public bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { m_controlIsEnabled = value; }
    }

    public IUIContainer Container
    {
        get { return m_container ?? EZHostInput.FindInParents<IUIContainer>(transform.parent); }
        set { m_container = value; }
    }

    public IUIListObject SelectedItem
    {
        get { return m_selected; }
        set { m_selected = value; }
    }

    public IUIObject LastClickedControl { get { return m_lastClicked; } }

    public UISlider slider
    {
        get
        {
            if (m_slider == null)
            {
                GameObject go = new GameObject("slider");
                go.transform.parent = transform;
                m_slider = go.AddComponent<UISlider>();
            }
            return m_slider;
        }
    }

    public float ScrollPosition
    {
        get { return m_scrollPos; }
        set { ScrollListTo(value); }
    }

    // The length of the items that does not fit the viewable area.
    public float UnviewableArea
    {
        get
        {
            float len = 0f;
            foreach (IUIListObject item in m_items)
                len += ItemExtent(item) + itemSpacing;
            len -= m_items.Count > 0 ? itemSpacing : 0f;
            float view = orientation == ORIENTATION.HORIZONTAL ? viewableArea.x : viewableArea.y;
            return Mathf.Max(0f, len - view);
        }
    }

    // An item's length along the list: its sprite's size, else one unit.
    private float ItemExtent(IUIListObject item)
    {
        SpriteRoot s = item as SpriteRoot ?? EZHostInput.FindOn<SpriteRoot>(item.gameObject);
        float e = s == null ? 0f : (orientation == ORIENTATION.HORIZONTAL ? s.width : s.height);
        return e > 0f ? e : 1f;
    }

    public void SetValueChangedDelegate(EZValueChangedDelegate del) { m_changeDelegate = del; }
    public void AddValueChangedDelegate(EZValueChangedDelegate del) { m_changeDelegate += del; }
    public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { m_changeDelegate -= del; }
    public void AddItemSnappedDelegate(ItemSnappedDelegate del) { m_snapDelegate += del; }
    public void RemoveItemSnappedDelegate(ItemSnappedDelegate del) { m_snapDelegate -= del; }

    public IUIListObject CreateItem(GameObject prefab)
    {
        GameObject go = (GameObject)Instantiate(prefab);
        return AddItem(go);
    }

    public IUIListObject AddItem(GameObject go)
    {
        IUIListObject item = EZHostInput.FindOn<IUIListObject>(go) ?? go.AddComponent<UIListItemContainer>();
        InsertItem(item, m_items.Count);
        return item;
    }

    public void AddItem(IUIListObject item)
    {
        InsertItem(item, m_items.Count);
    }

    public void InsertItem(IUIListObject item, int position)
    {
        m_items.Remove(item);
        item.transform.parent = Mover();
        m_items.Insert(Mathf.Clamp(position, 0, m_items.Count), item);
        RepositionItems();
    }

    public IUIListObject GetItem(int index)
    {
        return index >= 0 && index < m_items.Count ? m_items[index] : null;
    }

    public void RemoveItem(int index, bool destroy)
    {
        if (index >= 0 && index < m_items.Count)
            RemoveItem(m_items[index], destroy);
    }

    public void RemoveItem(IUIListObject item, bool destroy = false)
    {
        if (item == null || !m_items.Remove(item))
            return;
        if (m_selected == item)
            m_selected = null;
        if (destroy)
            Destroy(item.gameObject);
        else
            item.transform.parent = null;
        RepositionItems();
    }

    public void ClearList(bool destroy)
    {
        foreach (IUIListObject item in m_items.ToArray())
            RemoveItem(item, destroy);
        m_selected = null;
        m_scrollPos = 0f;
    }

    // Lays the items out one after another along the list and renumbers them.
    public void RepositionItems()
    {
        float at = 0f;
        for (int i = 0; i < m_items.Count; i++)
        {
            IUIListObject item = m_items[i];
            item.Index = i;
            Vector3 p = item.transform.localPosition;
            float e = ItemExtent(item);
            if (orientation == ORIENTATION.HORIZONTAL)
                p.x = at + e / 2f;
            else
                p.y = -(at + e / 2f);
            item.transform.localPosition = p;
            at += e + itemSpacing;
        }
    }

    /// <summary>
    /// This stub only lays the items out again; EZGUI's UpdateCamera also recalculates the list's
    /// camera-dependent settings, such as its clipping.
    /// </summary>
    public void UpdateCamera()
    {
        RepositionItems();
    }

    /// <summary>
    /// Only the stored position changes here; the mover and items are not shifted, whereas
    /// scrolling in EZGUI moves the items through the viewable area.
    /// </summary>
    public void ScrollListTo(float pos)
    {
        m_scrollPos = Mathf.Clamp01(pos);
        m_scrollTarget = -1;
    }

    public void ScrollToItem(int index, float scrollTime)
    {
        ScrollToItem(index, scrollTime, EZAnimation.EASING_TYPE.Linear);
    }

    public void ScrollToItem(IUIListObject item, float scrollTime)
    {
        ScrollToItem(item.Index, scrollTime, EZAnimation.EASING_TYPE.Linear);
    }

    // Scrolls so the item is centred (over scrollTime seconds), then reports it snapped.
    public void ScrollToItem(int index, float scrollTime, EZAnimation.EASING_TYPE easing)
    {
        if (index < 0 || index >= m_items.Count)
            return;
        float unviewable = UnviewableArea;
        float centre = orientation == ORIENTATION.HORIZONTAL ? m_items[index].transform.localPosition.x : -m_items[index].transform.localPosition.y;
        float view = orientation == ORIENTATION.HORIZONTAL ? viewableArea.x : viewableArea.y;
        m_scrollFrom = m_scrollPos;
        m_scrollTo = unviewable > 0f ? Mathf.Clamp01((centre - view / 2f) / unviewable) : 0f;
        m_scrollTime = scrollTime;
        m_scrollElapsed = 0f;
        m_scrollTarget = index;
        if (scrollTime <= 0f)
            FinishScroll();
    }

    private void Update()
    {
        if (m_scrollTarget < 0)
            return;
        m_scrollElapsed += Time.deltaTime;
        // Always linear here, whatever easing ScrollToItem was given; EZGUI eases the scroll by
        // the chosen curve.
        m_scrollPos = Mathf.Lerp(m_scrollFrom, m_scrollTo, m_scrollElapsed / m_scrollTime);
        if (m_scrollElapsed >= m_scrollTime)
            FinishScroll();
    }

    private void FinishScroll()
    {
        IUIListObject item = GetItem(m_scrollTarget);
        m_scrollPos = m_scrollTo;
        m_scrollTarget = -1;
        if (item != null && m_snapDelegate != null)
            m_snapDelegate(item);
    }

    // A control inside the list was clicked: it becomes the last clicked; a list item itself clicked becomes the
    // selected one (a control inside an item's container leaves the selection to the game).
    public void DidClick(IUIObject control)
    {
        m_lastClicked = control;
        IUIListObject item = EZHostInput.FindOn<IUIListObject>(control.gameObject);
        if (item != null && m_items.Contains(item))
            m_selected = item;
    }

    public void ValueChanged()
    {
        if (m_changeDelegate != null)
            m_changeDelegate(this);
    }
}
