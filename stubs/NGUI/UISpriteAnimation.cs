// Stand-in for NGUI's UISpriteAnimation: the frame rate of a sprite animation; frames are not drawn.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
}
