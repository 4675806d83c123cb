/*
 * Keeps a GUITexture health bar over a 3D target. Each frame, updateHpPos projects a point at the
 * target's edge to the screen and places the three bar layers there. Setting Value redraws the
 * fore bar as that fraction of 120 pixels.
 */
using UnityEngine;

public class hpObject : MonoBehaviour
{
    public Transform target;
    public Transform foreBar;
    public Transform backBar;
    public Transform lightBar;
    public Camera camera;
    private GUITexture foreBarTexture;

    private float mValue = 1f;
    public float Value
    {
        set
        {
            mValue = value;
            updateHpValue();
        }
    }
    int hpWidth = 120;
    void Awake()
    {
        foreBarTexture = foreBar.guiTexture;
    }
    // Use this for initialization
    void OnEnable()
    {
        updateHpPos();
        updateHpValue();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        updateHpPos();
    }

    private void updateHpPos()
    {
        // Offsets by half the collider's z depth; for desk index above 1 the sign flips, so the
        // bar sits on the other side of the target.
        float move = target.collider.bounds.size.z;

        // 处理右边两个UI
        if (gameInfo.getInstance().UserGameInfo.DeskIndex > 1)
        {
            move = -move;
        }
        Vector3 position = new Vector3(target.position.x, target.position.y, target.position.z + move / 2);
        Vector2 onScreen = camera.WorldToScreenPoint(position);
        // Positions are screen coordinates divided by screen size, giving 0 to 1 across the
        // screen; z orders the layers: back 0, fore 1, light 2.
        foreBar.position = new Vector3(onScreen.x / Screen.width, onScreen.y / Screen.height, 1);
        backBar.position = new Vector3(onScreen.x / Screen.width, onScreen.y / Screen.height, 0);
        lightBar.position = new Vector3(onScreen.x / Screen.width, onScreen.y / Screen.height, 2);
    }
    private void updateHpValue()
    {
        // Out-of-range values are ignored and the previous width stays; for example, 0.5 gives a
        // 60-pixel bar.
        if (mValue < 0 || mValue > 1)
        {
            return;
        }
        foreBarTexture.pixelInset = new Rect(foreBarTexture.pixelInset.x, foreBarTexture.pixelInset.y, hpWidth * mValue, foreBarTexture.pixelInset.height);
    }
}
