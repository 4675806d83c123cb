// Stand-in for 2D Toolkit's tk2dSpriteAnimator: remembers the clip it was told to play; no frames change.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    string m_clipName;
    bool m_playing;

    public void Play(string clipName)
    {
        m_clipName = clipName;
        m_playing = true;
    }

    public void Stop()
    {
        m_playing = false;
    }
}
