/*
 * Walks a slash path down from the UI root's Camera, making the first missing top-level panel from
 * its "UI/<name>" prefab. Each name maps to a script type, either through the table of exceptions
 * or by the class of that exact name. Panels that are new, or that lie inside a newly made copy,
 * are initialised and hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 界面管理：按路径取 UI Root/Camera 下的面板；面板还没有时从 UI/ 下的预制体生成，挂上脚本、初始化并隐藏
public class UIMgr : Singleton<UIMgr>
{
    // 面板预制体所在目录（Resources 下）
    private const string PanelPrefabDir = "UI/";

    // 节点名与脚本类名不一致的面板
    private Dictionary<string, Type> m_dicPanelType = new Dictionary<string, Type>
    {
        { "Panel_Mail", typeof(MailUI) },
        { "chatDialog", typeof(ChatDialog) },
        { "wareHouseDialogUI", typeof(WareHouseDialogUI) },
        { "levelUpDialog", typeof(LevelUpDialog) },
        { "purchaseDialog", typeof(PurchaseDialog) },
        { "GaveConfirmDialog", typeof(SuperGaveConfirmDialog) },
    };

    // strPath：面板节点路径，如 "SuperWeaponUI/SaleDialog"；返回路径上最后一个面板脚本
    public UIBase GetPanelComponent(string strPath)
    {
        Transform camera = SceneMgr.Instance.UIRoot.transform.FindChild("Camera");
        Transform trans = camera;
        UIBase panel = null;
        // Example: "SuperWeaponUI/SaleDialog" on the first call makes SuperWeaponUI, so
        // SaleDialog, though already in the prefab, is also initialised and hidden; a second call
        // finds both and changes neither.
        bool bMade = false;     // 路径上已有节点是新生成的：其下预制体里的面板同样要初始化并隐藏
        foreach (string strName in strPath.Split('/'))
        {
            Transform child = FindChild(trans, strName);
            bMade = bMade || child == null;
            bool bNew = bMade;
            if (bNew)
            {
                // Only a direct child of the camera comes from a prefab; deeper names are looked
                // up inside it.
                if (trans == camera)
                {
                    GameObject obj = Util.AddChild(Util.LoadPrefab(PanelPrefabDir + strName), camera);
                    obj.name = strName;
                    child = obj.transform;
                }
                else
                {
                    child = trans.FindChild(strName);
                }
            }
            trans = child;

            Type type = GetPanelType(strName);
            if (type == null)
            {
                // Nodes with no matching type are walked through; the result is the last typed
                // node, or null if none.
                continue;
            }

            panel = trans.GetComponent(type) as UIBase;
            if (panel == null)
            {
                panel = trans.gameObject.AddComponent(type) as UIBase;
                // A script added to an existing node also counts as new.
                bNew = true;
            }
            if (bNew)
            {
                panel.Init();
                panel.SetVisible(false);
            }
        }
        return panel;
    }

    // 只找已有的子节点
    private Transform FindChild(Transform parent, string strName)
    {
        // Only direct children are searched, by exact name, and the first match wins.
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == strName)
            {
                return parent.GetChild(i);
            }
        }
        return null;
    }

    private Type GetPanelType(string strName)
    {
        Type type;
        if (!m_dicPanelType.TryGetValue(strName, out type))
        {
            type = Type.GetType(strName);
        }
        return type;
    }
}
