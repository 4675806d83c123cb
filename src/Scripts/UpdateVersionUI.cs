/*
 * Shows a notice panel whose OK button opens the download address stored in the local data root,
 * and whose close button hides the panel. Instance looks the panel up through UIMgr the first time
 * it is read and keeps it. V_Init sets the panel depth, the label text and both button handlers.
 * Show first closes the common loading overlay, then makes the notice visible.
 */
using UnityEngine;

public class UpdateVersionUI : UIBase
{
    public static UpdateVersionUI m_Instance = null;
    public static UpdateVersionUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = UIMgr.Instance.GetPanelComponent("UpdateVersionUI") as UpdateVersionUI;
            }

            return m_Instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_UpdateVersion;
        GameObject obj = null;
        UILabel lab = null;

        lab = transform.FindChild("Label").GetComponent<UILabel>();
        lab.text = CSVLoadMgr.Instance.m_stringCSV.GetString(1508);

        obj = transform.FindChild("Sprite_CloseBt").gameObject;
        UIEventListener.Get(obj).onClick = onCloseBtClick;

        obj = transform.FindChild("Sprite_OKBt").gameObject;
        UIEventListener.Get(obj).onClick = onOkBtClick;
    }

    public void Show()
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        SetVisible(true);
    }

    public void Hide()
    {
        SetVisible(false);
    }

    void onCloseBtClick(GameObject obj)
    {
        Hide();
    }

    void onOkBtClick(GameObject obj)
    {
        string url = LocalDataMgr.GetInstance().GetDataRoot().downloadUrl;
        Application.OpenURL(url);
    }

}
