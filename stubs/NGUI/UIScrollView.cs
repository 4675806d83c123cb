// Stand-in for NGUI's UIScrollView: nothing scrolls here; it keeps the drag-finished delegate a scene's drag would call.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;

    // Back to the start of the content; with nothing drawn there is no offset to undo.
    public void ResetPosition()
    {
    }
}
