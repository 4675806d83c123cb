// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection asset, blank (named by src's ISpriteCollectionForceBuild).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
