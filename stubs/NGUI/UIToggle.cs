// Stand-in for NGUI's UIToggle: an on/off value that fires onChange when it changes, flips when clicked, and is exclusive within its group.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> s_active = new List<UIToggle>();

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // Flag of this game's NGUI build; kept as state, it changes nothing here.
    public bool customSet;

    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value)
                return;
            mValue = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in s_active.ToArray())
                {
                    if (other != this && other != null && other.group == group)
                        other.value = false;
                }
            }
            EventDelegate.Execute(onChange);
        }
    }

    protected virtual void OnEnable()
    {
        if (!s_active.Contains(this))
            s_active.Add(this);
    }

    protected virtual void OnDisable()
    {
        s_active.Remove(this);
    }

    // A click turns it over, except that the chosen toggle of a group stays on.
    protected virtual void OnClick()
    {
        if (!enabled)
            return;
        if (group != 0 && mValue)
            return;
        value = !mValue;
    }
}
