/*
 * Scrolls a background by setting a time-based UV offset each frame, on the UITexture's uvRect if
 * one exists, otherwise on the renderer's material offset.
 */
using UnityEngine;
using Defines;

/*
* 背景图片移动
*/
public class BackgroundMove : BackMoveBase {

    protected override void Move()
    {
        float offsetX = 0.0f;
        float offsetY = 0.0f;
        base.Move();

        // Mathf.Repeat wraps into [0, 1): at speed 0.6 after 2.5 s, 1.5 becomes 0.5. Speeds of
        // zero or below leave the offset at 0.
        if (m_fScrollSpeedX > 0) {
            // UV animation
            offsetX = Mathf.Repeat(Time.time * this.m_fScrollSpeedX, 1f);
        }
        if (m_fScrollSpeedY > 0)
        {
            // UV animation
            offsetY = Mathf.Repeat(Time.time * this.m_fScrollSpeedY, 1f);
        }

        if (m_tex != null)
        {
            m_tex.uvRect = new Rect(offsetX, offsetY, 1.0f, 1.0f);
        }
        else if (m_render != null)
        {
            m_render.material.mainTextureOffset = new Vector2(offsetX, offsetY);
        }
    }

    void Awake()
    {
        m_tex = gameObject.GetComponent<UITexture>();
        m_render = gameObject.GetComponent<Renderer>();
    }

	// Use this for initialization
	void Start () {
	
	}
}
