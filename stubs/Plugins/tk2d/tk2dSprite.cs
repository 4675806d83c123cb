// Stand-in for 2D Toolkit's tk2dSprite: the sprite's name and scale as state; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;

    string m_spriteName = "";

    public void SetSprite(string spriteName)
    {
        m_spriteName = spriteName;
    }
}
