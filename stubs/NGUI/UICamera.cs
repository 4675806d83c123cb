// Stand-in for NGUI's UICamera: the current touch and camera, and Notify, which hands a touch event to an object as a message by name.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    static readonly List<UICamera> s_all = new List<UICamera>();
    static Camera s_currentCamera;

    // The touch being handled; the Player sets its position before it notifies.
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    // The camera that saw the current event: the last UI camera enabled, else the main camera.
    public static Camera currentCamera
    {
        // NGUI keeps currentCamera as a plain field that can be null; this stub falls back to
        // Camera.main.
        get { return s_currentCamera != null ? s_currentCamera : Camera.main; }
        set { s_currentCamera = value; }
    }

    protected virtual void Awake()
    {
        s_all.Add(this);
    }

    protected virtual void OnDestroy()
    {
        s_all.Remove(this);
    }

    protected virtual void OnEnable()
    {
        s_currentCamera = GetComponent<Camera>();
    }

    // Sends funcName(obj) to the scripts on go, as a touch does. No touch arrives while every UI camera is
    // switched off, nor on an inactive object, nor on one whose UIButton is disabled (NGUI turns its collider off).
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
            return;
        if (s_all.Count > 0 && !s_all.Exists(cam => cam != null && cam.enabled && cam.gameObject.activeInHierarchy))
            return;
        foreach (UIButton button in go.GetComponents<UIButton>())
        {
            if (!button.isEnabled)
                return;
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
