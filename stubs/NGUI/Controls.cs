// Stand-in for NGUI's interactive controls (NGUI is not available here): buttons, toggles, inputs, popup lists,
// sliders and scroll bars, text lists. They keep their state and fire their EventDelegate lists for real.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    [SerializeField] protected State mState = State.Normal;

    public virtual State state { get { return mState; } set { mState = value; } }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] bool mIsEnabled = true;
    [SerializeField] string mNormalSprite;

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            mIsEnabled = value;
            state = value ? State.Normal : State.Disabled;
        }
    }

    public override State state
    {
        get { return mState; }
        set
        {
            mState = value;
            if (value == State.Normal && !string.IsNullOrEmpty(mNormalSprite))
                SetSprite(mNormalSprite);
        }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (mState == State.Normal)
                SetSprite(value);
        }
    }

    void SetSprite(string sprite)
    {
        UISprite target = GetComponent<UISprite>();
        if (target != null)
            target.spriteName = sprite;
    }

    // NGUI's UICamera sends OnClick to the object under the touch.
    protected virtual void OnClick()
    {
        if (isEnabled)
            EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    // The enabled toggles; turning one of a group (not 0) on turns the others of its group off.
    public static List<UIToggle> list = new List<UIToggle>();
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [System.NonSerialized] bool mIsActive = true;
    [System.NonSerialized] bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
                startsActive = value;
            else if (group == 0 || value)
                Set(value);
        }
    }

    public void Set(bool state, bool notify = true)
    {
        if (!mStarted)
        {
            startsActive = state;
            return;
        }
        if (mIsActive == state)
            return;
        if (state && group != 0)
            foreach (UIToggle other in list.ToArray())
                if (other != null && other != this && other.group == group)
                    other.Set(false);
        mIsActive = state;
        if (notify)
            EventDelegate.Execute(onChange);
    }

    void OnEnable() { list.RemoveAll(t => t == null); list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted)
            return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled)
            value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mValue = "";
    [System.NonSerialized] bool mSelected;

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value)
                return;
            mValue = value;
            if (label != null)
                label.text = value;
            EventDelegate.Execute(onChange);
        }
    }

    public bool isSelected { get { return mSelected; } set { mSelected = value; } }

    // UICamera selects the input under a click (OnSelect) and RemoveFocus drops it.
    void OnSelect(bool selected) { mSelected = selected; }
    public void RemoveFocus() { mSelected = false; }

    void Update()
    {
        if (mSelected && Input.GetKeyDown(KeyCode.Return))
            EventDelegate.Execute(onSubmit);
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    [SerializeField] string mSelectedItem;

    public string value { get { return mSelectedItem; } set { mSelectedItem = value; } }

    public void AddItem(string text) { items.Add(text); }
    public void Clear() { items.Clear(); }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value { get { return mValue; } set { Set(value); } }

    // A change notifies onChange, as NGUI does.
    public void Set(float value, bool notify = true)
    {
        float old = mValue;
        mValue = Mathf.Clamp01(value);
        if (notify && old != mValue)
            EventDelegate.Execute(onChange);
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar { }

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    [System.NonSerialized] readonly List<string> paragraphs = new List<string>();

    public void Add(string text)
    {
        paragraphs.Add(text);
        if (paragraphs.Count > 100)
            paragraphs.RemoveAt(0);
        Refresh();
    }

    public void Clear()
    {
        paragraphs.Clear();
        Refresh();
    }

    void Refresh()
    {
        if (textLabel != null)
            textLabel.text = string.Join("\n", paragraphs);
    }
}
