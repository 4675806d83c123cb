// Stand-in for NGUI's UIStretch: the size relative to the screen that it would stretch its widget to.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = Vector2.one;
}
