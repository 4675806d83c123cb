/*
 * Shows a panel with one fixed text from the string table. The instance is fetched from the UI
 * manager by panel name on first access. V_Init sets the depth and label, and Show and Hide only
 * toggle visibility through SetVisible.
 */
using UnityEngine;

public class NetStateTips : UIBase
{
    private static NetStateTips _instance = null;
    public static NetStateTips Instance
    {
        get
        {
            if (null == _instance)
            {
                // The result is cached only when non-null; a failed lookup is tried again on the
                // next access.
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("NetStateTips") as NetStateTips;
            }

            return _instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_NetStateTips;
        UILabel aLabel = transform.FindChild("Label").GetComponent<UILabel>();
        aLabel.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(1504);
    }

    public void Show() {
        SetVisible(true);
    }


    public void Hide()
    {
        SetVisible(false);
    }
}
