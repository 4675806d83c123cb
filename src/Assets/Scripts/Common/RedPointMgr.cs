/*
 * Keeps each module's red-point state apart from its button, so a state set before the button
 * registers is applied when it does. Registering a module again replaces its old button.
 */
using System.Collections.Generic;
using UnityEngine;

// 红点管理：各模块的入口按钮登记在这里，模块有新内容时在按钮上显示红点
public class RedPointMgr : Singleton<RedPointMgr>
{
    // 模块 -> 入口按钮
    private Dictionary<emRedPointModel, GameObject> m_dicModelObj = new Dictionary<emRedPointModel, GameObject>();
    // 模块 -> 是否有红点（按钮还没登记时先记下）
    private Dictionary<emRedPointModel, bool> m_dicModelState = new Dictionary<emRedPointModel, bool>();

    public void RegisterModel(emRedPointModel model, GameObject obj)
    {
        m_dicModelObj[model] = obj;
        bool bShow;
        // A module with no recorded state gets false from TryGetValue, so its red point starts
        // hidden.
        m_dicModelState.TryGetValue(model, out bShow);
        ShowRedPoint(obj, bShow);
    }

    public void updateRedPoint(emRedPointModel model, bool bShow)
    {
        m_dicModelState[model] = bShow;
        GameObject obj;
        // 按钮随场景销毁后不再显示
        if (m_dicModelObj.TryGetValue(model, out obj) && obj != null)
        {
            ShowRedPoint(obj, bShow);
        }
    }

    private void ShowRedPoint(GameObject obj, bool bShow)
    {
        obj.transform.FindChild("Sprite_RedPoint").gameObject.SetActive(bShow);
    }
}
