// Stand-in for NGUI's UIScrollView: a drag moves the content (the scroll view, and its panel's clip offset the other way, so
// the view stays); it keeps the drag-finished delegate that a finger letting go calls.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    // Back to the start of the content; the lists that ask for it are never dragged, so there is no offset to undo.
    public void ResetPosition()
    {
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= (Vector2)relative;
    }
}
