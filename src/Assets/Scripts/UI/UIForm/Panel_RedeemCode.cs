/*
 * Runs a dialog where the player enters a redeem code and a password, checks both locally, sends
 * them to the server and shows a tip for the server's numeric result. V_Init binds the close,
 * collider and exchange buttons once. Show resets the code field and opens the panel.
 * onExchangeBtClick validates the input and calls SendExchangeToSrv, which opens a common loading
 * overlay. SynRedeemCodeCallback closes that overlay and chooses the result tip.
 */
using MileZa.Net;
using UnityEngine;
using MileZa;
public class Panel_RedeemCode : UIBase
{
    UIInput m_ipRedeemCode;
    /// <summary>
    /// 兑换密码
    /// </summary>
    UIInput m_ipRedeemPwd;
    /// <summary>
    /// Cached panel component, filled lazily by Instance.
    /// </summary>
    public static Panel_RedeemCode m_Instance = null;
    /// <summary>
    /// Looks the panel up in UIMgr by name on first access and caches it; the as-cast yields null
    /// if the found component is not this type, and a null cache is looked up again on the next
    /// access.
    /// </summary>
    public static Panel_RedeemCode Instance
    {
        get { 
            if(m_Instance == null)
            {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("Panel_RedeemCode") as Panel_RedeemCode;
            }
            return m_Instance;
        }
    }

	protected override void V_Init()
	{
		base.V_Init ();
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.RedeemCode;
        GameObject obj = null;
        UILabel _lbTip = null;
        //关闭按钮
        obj = transform.FindChild("Sprite_Collider").gameObject;
        // The collider sprite and the close button share one handler, so either one hides the
        // panel.
        UIEventListener.Get(obj).onClick = this.onCloseBtClick;
        obj = transform.FindChild("Sprite_CloseBt").gameObject;
        UIEventListener.Get(obj).onClick = this.onCloseBtClick;

        //兑换按钮
        obj = transform.FindChild("Sprite_CenterBt").gameObject;
        UIEventListener.Get(obj).onClick = this.onExchangeBtClick;
		
        m_ipRedeemCode = transform.FindChild("Sprite_Bg/Input_Code").GetComponent<UIInput>();
        m_ipRedeemPwd = Util.Get<UIInput>(transform, "Sprite_Bg/Input_Password");

        //描述文字
        m_ipRedeemCode.defaultText = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6106);//"请输入激活码"
        m_ipRedeemPwd.defaultText = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6107);//兑换密码

        //TIP文字
        _lbTip = transform.FindChild("Sprite_BottomEditBg/Label").GetComponent<UILabel>();
        _lbTip.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6100);
	}

    public void Show()
    {
        // Only the code field is cleared here; the password field keeps its current text.
        m_ipRedeemCode.value = string.Empty;
        SetVisible(true);
    }

    void Hide()
    {
        SetVisible(false);
    }

    void onCloseBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);
        this.Hide();
    }

    /// <summary>
    /// Checks run in this order, and the first failure shows its tip and stops: empty code, empty
    /// password, code longer than 20, password longer than 20. For example, a 21-character code
    /// with an empty password reports the empty password, because that check comes first.
    /// </summary>
    void onExchangeBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);
        if(string.IsNullOrEmpty(m_ipRedeemCode.value))
        {
            TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6101), false);//请输入兑换码
            return;
        }

        if (string.IsNullOrEmpty(m_ipRedeemPwd.value))
        {
            TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2062), false);//兑换密码
            return;
        }

        if(m_ipRedeemCode.value.Length > 20)
        {
            TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6102), false);//兑换码最大能输入20位
            return;
        }

        if (m_ipRedeemPwd.value.Length > 20)
        {
            TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(1012), false);
            return;
        }

        this.SendExchangeToSrv(m_ipRedeemCode.value, m_ipRedeemPwd.value);
    }

    /// <summary>
    /// Opens the common loading overlay with the global timeout before sending;
    /// SynRedeemCodeCallback closes the overlay using the same loading type.
    /// </summary>
    public void SendExchangeToSrv(string strCode, string password)
    {
        LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Common);
        NetMgr.GetSingletonPtr().SendRedeemCode(strCode, password);
    }

    public void SynRedeemCodeCallback(int iResult)
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        // Result 1 maps to this initial entry, and so does any result outside 1 to 4, since the
        // switch has no default branch.
        int iTipIdx = 6103;
        switch(iResult)
        {
            case 1:
                iTipIdx = 6103;//兑换成功
                break;
            case 2:
                iTipIdx = 6108;//兑换码无效
                break;
            case 3:
                iTipIdx = 6104;//兑换次数已经用完
                break;
            case 4:
                iTipIdx = 6105;//已经兑换过
                break;
        }
        TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(iTipIdx), false);
    }
}
