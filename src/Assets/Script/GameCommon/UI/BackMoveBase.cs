/*
 * Base for scrolling backgrounds: Update calls the virtual Move every frame, which does nothing
 * here, so subclasses override it and assign m_tex or m_render themselves.
 */
using UnityEngine;
using Defines;

/*
* 背景图片移动
*/
public class BackMoveBase : MonoBehaviour {

    [SerializeField]
    public float m_fScrollSpeedX = 1.0f;    
    [SerializeField]
    public float m_fScrollSpeedY = 0.0f;
    protected UITexture m_tex;
    protected Renderer m_render;

    /// <summary>
    /// Replaces the inspector scroll speeds at runtime.
    /// </summary>
    public void InitBackMove(float fx, float fy)
    {
        m_fScrollSpeedX = fx;
        m_fScrollSpeedY = fy;
    }

    protected virtual void Move()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Move();
    }

    void Awake()
    {      
    }

	// Use this for initialization
	void Start () {
	
	}
	
    public virtual void GetRender()
    {
    }
}
