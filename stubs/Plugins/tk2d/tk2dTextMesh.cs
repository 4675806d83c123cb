// Stand-in for 2D Toolkit's tk2dTextMesh: text and colour as state; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}
