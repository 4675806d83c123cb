/*
 * Shows a tips panel with two clickable link sprites and close controls. V_Init binds the close
 * button and the collider to hiding the panel, and binds the two sprites to onLink1Click and
 * onLink2Click; Show makes the panel visible.
 */
using UnityEngine;
using LitJson;

public class Panel_SDKLinkTips : UIBase
{
    UILabel m_lbLink1;//Sprite_PayQQ
    UILabel m_lbLink2;//Sprite_PayWX

    private static Panel_SDKLinkTips _instance = null;
    /// <summary>
    /// Looked up lazily from UIMgr by panel name on first access and cached; a null result is
    /// looked up again on the next access.
    /// </summary>
    public static Panel_SDKLinkTips Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("Panel_SDKLinkTips") as Panel_SDKLinkTips;
            }
            return _instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_LinkTip;
        GameObject obj = null;
        obj = transform.FindChild("Sprite_CloseBt").gameObject;
        UIEventListener.Get(obj).onClick = this.onCloseBtClick;

        obj = transform.FindChild("Sprite_Collider").gameObject;
        UIEventListener.Get(obj).onClick = this.onCloseBtClick;

        obj = transform.FindChild("Sprite_PayQQ").gameObject;
        UIEventListener.Get(obj).onClick = this.onLink1Click;

        obj = transform.FindChild("Sprite_PayWX").gameObject;
        UIEventListener.Get(obj).onClick = this.onLink2Click;
    }

    public void Show(string strLink1, string strLink2)
    {
        SetVisible(true);
    }

    void Hide()
    {
        SetVisible(false);
    }

    public void onLink1Click(GameObject obj)
    {
    }

    public void onLink2Click(GameObject obj)
    {
    }

    public void onCloseBtClick(GameObject obj)
    {
        Hide();
    }
}
