// Stand-in for NGUI's UIRoot: the top of a UI tree, with the height it is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
