// Stand-in for 2D Toolkit's tk2dSpriteAnimation: an animation library asset, blank.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
}
