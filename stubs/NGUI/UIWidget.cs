// Stand-in for NGUI's UIWidget: colour, depth and size as state; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    // Drawn if it were drawn: enabled, in an active object and not fully transparent.
    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy && color.a > 0.001f; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public virtual void MakePixelPerfect()
    {
    }
}
