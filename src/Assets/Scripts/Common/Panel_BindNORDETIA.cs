/*
 * Lets the user enter an account and password and sends them to the network manager for binding.
 * V_Init configures both inputs and wires the close, submit and register buttons. Show clears the
 * fields before display. Submit checks lengths and shows a tip dialog on failure; otherwise it
 * opens a loading overlay and sends. SynBindNORDETIACallback then closes the overlay and the panel
 * and updates the main-menu Bind column.
 */
using UnityEngine;

public class Panel_BindNORDETIA : UIBase
{
    private UIInput m_ipAccount;
    private UIInput m_ipPassword;

    #region UIBase inherited

	/// <summary>
	/// This is a public field, so it can be assigned directly; the property fills it only while it
	/// is null.
	/// </summary>
	public static Panel_BindNORDETIA m_Instance = null;
    public static Panel_BindNORDETIA Instance
    {
        get
        {
            if (null == m_Instance)
            {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("Panel_BindNORDETIA") as Panel_BindNORDETIA;
            }

            return m_Instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.BindNORDETIA;

        GameObject aObj = null;

        UILabel aUILabel = null;
        aUILabel = transform.FindChild("Sprite_TipsBg/Label").GetComponent<UILabel>();
        aUILabel.color = Defines.UIColor.colLightBack;
        aUILabel.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5701);

        m_ipAccount = transform.FindChild("Input_Account").GetComponent<UIInput>();
        m_ipAccount.defaultText = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5703);
        m_ipAccount.inputType = UIInput.InputType.Standard;
        m_ipAccount.keyboardType = UIInput.KeyboardType.Default;
        m_ipAccount.validation = UIInput.Validation.Chinese;
        // This matches the 16-character upper bound checked on submit.
        m_ipAccount.characterLimit = 16;

        m_ipPassword = transform.FindChild("Input_Password").GetComponent<UIInput>();
        m_ipPassword.defaultText = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5704);
        m_ipPassword.inputType = UIInput.InputType.Password;
        m_ipPassword.keyboardType = UIInput.KeyboardType.ASCIICapable;
        m_ipPassword.validation = UIInput.Validation.None;
        // This matches the 20-character upper bound checked on submit.
        m_ipPassword.characterLimit = 20;

        aObj = transform.FindChild("Sprite_CloseBt").gameObject;
        UIEventListener.Get(aObj).onClick = onCloseBtClick;

        aObj = transform.FindChild("Sprite_SumitBt").gameObject;
        UIEventListener.Get(aObj).onClick = onSumitBtClick;

        aObj = transform.FindChild("Sprite_RegisterBt").gameObject;
        UIEventListener.Get(aObj).onClick = onRegisterBtClick;
    }
    #endregion

    #region Interface
    public void Show()
    {
        // Each opening starts with empty fields, so input from an earlier attempt is not shown or
        // resubmitted.
        m_ipAccount.value = string.Empty;
        m_ipPassword.value = string.Empty;
        SetVisible(true);
    }

    private void Hide()
    {
        SetVisible(false);
    }
    #endregion

    #region 事件处理
    private void onCloseBtClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        Hide();
    }

    private void onRegisterBtClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        Panel_Register.Instance.Show();
    }

    private void onSumitBtClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);

        string strTips = string.Empty;
        // The account must have 4 to 16 characters. For example, a 3-character account fails here,
        // shows message 2003, and nothing is sent.
        if (m_ipAccount.value.Length < 4 || m_ipAccount.value.Length > 16)
        {
            strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2003);
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true,false);

            return;
        }
        else if (m_ipPassword.value.Length < 6 || m_ipPassword.value.Length > 20)
        {
            strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2004);
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true,false);

            return;
        }
        else
        {
            sendBindNORDETIA(m_ipAccount.value, m_ipPassword.value);
        }
    }

    void sendBindNORDETIA(string strAccount, string strPassword)
    {
        // The overlay uses the common type with a 5-second argument. SynBindNORDETIACallback
        // closes the same common type.
        LoadingUI.Instance.ShowLoading(5f,LoadingTypeE.em_Type_Common);
        MileZa.Net.NetMgr.GetSingletonPtr().SendBindNORDETIA(strAccount, strPassword);
    }
    #endregion

    public void SynBindNORDETIACallback()
    {
        // When the panel is inactive the method returns early. It then closes neither the loading
        // overlay nor the panel, and leaves the menu column unchanged.
        if (!this.gameObject.activeSelf)
            return;

        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        Hide();
        MainMenuUI.Instance.SetColumeButton(MainMenuColume.Bind, -1);
    }
}
