/*
 * Gives each panel a once-only setup: Awake and UIMgr both call Init, which runs V_Init only while
 * bInit is false.
 */
using UnityEngine;

// 界面基类：初始化一次(V_Init)、每帧更新(V_Update)、销毁(V_OnDestroy)，以及显示/隐藏
public class UIBase : MonoBehaviour
{
    // V_Init 是否已执行
    protected bool bInit = false;

    void Awake()
    {
        Init();
    }

    void Update()
    {
        V_Update();
    }

    void OnDestroy()
    {
        V_OnDestroy();
    }

    // 面板未初始化时执行 V_Init（唤醒时，或 UIMgr 新建面板时）
    internal void Init()
    {
        if (!bInit)
        {
            V_Init();
        }
    }

    protected virtual void V_Init()
    {
        // Overrides must reach this base call, or a later Init runs V_Init again.
        bInit = true;
    }

    protected virtual void V_Update()
    {
    }

    protected virtual void V_OnDestroy()
    {
    }

    public void SetVisible(bool bVisible)
    {
        gameObject.SetActive(bVisible);
    }
}
