// Stand-in for NGUI's UIButton: sprite names and an enabled flag as state; a click runs onClick while it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    // This game's NGUI build also names sprites for the button's text.
    public string txtNormalSprite;
    public string txtHoverSprite;
    public string txtPressedSprite;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    bool mIsEnabled = true;

    // Off stands for NGUI switching the button's collider off: touches no longer reach the object (see UICamera.Notify).
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    /// <summary>
    /// Unlike NGUI, UIButton.current is not set while onClick runs.
    /// </summary>
    protected virtual void OnClick()
    {
        if (isEnabled)
            EventDelegate.Execute(onClick);
    }
}
