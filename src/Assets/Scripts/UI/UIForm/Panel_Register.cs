/*
 * Runs a phone registration dialog: the player enters an 11-digit phone number, a password and a
 * 6-digit SMS code, requests the code from the server, then submits all three. V_Init sets each
 * input's keyboard, validation and length limit and binds the buttons; Show clears the fields and
 * re-enables the get-code button. Requesting a code disables that button and starts a
 * self-restarting one-second countdown coroutine, which re-enables the button when it reaches
 * zero; server callbacks and listed error codes can re-enable it early. Submitting sends either a
 * login registration or a bind registration, chosen by the current game state.
 */
using UnityEngine;
using System.Collections;
using MileZa.Net;
using MileZa;

public class Panel_Register : UIBase 
{
    public static Panel_Register m_Instance = null;
    public static Panel_Register Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("Panel_Register") as Panel_Register;
            }
            return m_Instance;
        }
    }
    UIInput m_ipRegPhone;
    UIInput m_ipRegPassword;
    UIInput m_ipRegSMS;
	UILabel	m_lbRegTime;
	UIButton m_btGetSMS;
    //------------------------------------------------
    int[] m_iPhoneArea = { 134, 135, 136, 137, 138, 139, 150, 151
                , 152, 157, 158, 159, 182, 183, 184, 187
                , 188, 178, 147, 130, 131, 132, 155, 156
                , 185, 186, 176, 145, 133, 153, 180, 181, 189, 177, 170, 173 };
	protected override void V_Init()
	{
		base.V_Init ();
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.RegisterUI;
		GameObject obj = null;
        UILabel _lbTipsMsg = null;
        obj = transform.FindChild("Sprite_CloseBt").gameObject;
        UIEventListener.Get(obj).onClick = this.onCloseBtClick;

        _lbTipsMsg = transform.FindChild("Sprite_TipsBg/Label").GetComponent<UILabel>();
        _lbTipsMsg.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5707);
        _lbTipsMsg.color = Defines.UIColor.colLightBack;

        m_ipRegPhone = transform.FindChild("Input_Phone").GetComponent<UIInput>();
        m_ipRegPhone.defaultText = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5705);
        m_ipRegPhone.inputType = UIInput.InputType.Standard;
        m_ipRegPhone.keyboardType = UIInput.KeyboardType.NumberPad;
        m_ipRegPhone.validation = UIInput.Validation.IntegerNum;
        // This 11-character limit matches the exact length 11 that both button handlers require.
        m_ipRegPhone.characterLimit = 11;

        m_ipRegPassword = transform.FindChild("Input_Password").GetComponent<UIInput>();
        m_ipRegPassword.defaultText = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5704);
        m_ipRegPassword.inputType = UIInput.InputType.Password;
        m_ipRegPassword.keyboardType = UIInput.KeyboardType.ASCIICapable;
        m_ipRegPassword.validation = UIInput.Validation.None;
        m_ipRegPassword.characterLimit = 20;
        
        m_ipRegSMS = transform.FindChild("Input_SMS").GetComponent<UIInput>();
        m_ipRegSMS.defaultText = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5706);
        m_ipRegSMS.inputType = UIInput.InputType.Standard;
        m_ipRegSMS.keyboardType = UIInput.KeyboardType.NumberPad;
        m_ipRegSMS.validation = UIInput.Validation.IntegerNum;
        // This limit of 6 matches the exact length that onSumitBtClick requires.
        m_ipRegSMS.characterLimit = 6;

        obj = transform.FindChild("Sprite_GetSMSBt").gameObject;
        UIEventListener.Get(obj).onClick = this.onGetSMSCodeBtClick;
		m_btGetSMS = obj.GetComponent<UIButton>();
        // The countdown label sits under the get-code button and is shown only while the button is
        // disabled.
        m_lbRegTime = obj.transform.FindChild("Label_Time").GetComponent<UILabel>();

        obj = transform.FindChild("Sprite_SumitBt").gameObject;
        UIEventListener.Get(obj).onClick = this.onSumitBtClick;
	}
	
	public void Show()
	{
		m_ipRegPhone.value = string.Empty;
        m_ipRegPassword.value = string.Empty;
        m_ipRegSMS.value = string.Empty;
		// Re-enabling here also stops any countdown left from an earlier opening and hides its
		// label.
		SetGetSMSCodeBtState (true);
        SetVisible(true);
	}

	public void Hide()
	{
		SetVisible(false);
	}
	
	#region 私有函数
	/// <summary>
	/// Each run waits one second, then either shows fTime - 1 and starts itself again with that
	/// value, or, once fTime is 0, re-enables the button. Started with 59, it runs with 59, 58 and
	/// so on down to 0, so the button returns after about 60 seconds while the label counts from
	/// (58s) to (0s). It is started by name so that StopCoroutine("updateCodeTime") can cancel the
	/// chain.
	/// </summary>
	IEnumerator updateCodeTime(float fTime)
	{
		yield return new WaitForSeconds(1f);
        if (fTime > 0)
        {
            m_lbRegTime.text = "("+ (fTime - 1) + "s)";
            StartCoroutine("updateCodeTime", fTime - 1);
        }
        else
        {
            SetGetSMSCodeBtState(true);
        }
    }

	//true: GetSMS Btn可用
	void SetGetSMSCodeBtState(bool bEnable)
	{
        if (bEnable)
        {
            m_btGetSMS.isEnabled = true;
            m_lbRegTime.gameObject.SetActive(false);
            // Stopping by name cancels the pending countdown step, so it neither keeps rewriting
            // the label nor calls back into this method later.
            StopCoroutine("updateCodeTime");
        }
        else
        {
            m_btGetSMS.isEnabled = false;
            m_lbRegTime.gameObject.SetActive(true);
            // The label text is not written until the first step, one second from now.
            StartCoroutine("updateCodeTime", 59f);
        }
    }
	#endregion

	#region UI响应函数
	void onCloseBtClick(GameObject obj)
	{
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);
		this.Hide ();
	}

    /// <summary>
    /// Requires exactly 11 characters whose first three, read as a number, appear in m_iPhoneArea;
    /// for example, "13812345678" gives 138, which is in the list. Only after both checks pass is
    /// the button disabled and the request sent, so rejected input leaves the button usable.
    /// </summary>
    void onGetSMSCodeBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);

        string strTips = string.Empty;
        if (m_ipRegPhone.value.Length != 11)
        {
			strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2014);
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip,strTips,true, false);
            return;
        }

        string strArea = m_ipRegPhone.value.Substring(0, 3).TrimEnd();
        // The length check above guarantees that Substring(0, 3) has three characters to read.
        int iArea = int.Parse(strArea);
        bool bIsAreaCode = false;
        for(int i = 0; i < m_iPhoneArea.Length; i++)
        {
            if(m_iPhoneArea[i] == iArea)
            {
                bIsAreaCode = true;
                break;
            }
        }

        if(!bIsAreaCode)
        {
			strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2014);
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true, false);
            return;
        }
        SetGetSMSCodeBtState(false);
        sendGetSMS(m_ipRegPhone.value);
    }

    /// <summary>
    /// Validates in order: phone length exactly 11, password length 6 to 20, SMS code length
    /// exactly 6. The first failure shows its tip and stops.
    /// </summary>
    void onSumitBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);
        string strTips = string.Empty;
        if (m_ipRegPhone.value.Length != 11)
        {
			strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2014);
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true, false);
            return;
		}

		// An empty password gets its own tip; any other out-of-range length, such as 4 or 21
		// characters, gets the range tip.
		if(m_ipRegPassword.value.Length<6 || m_ipRegPassword.value.Length>20){
			if(m_ipRegPassword.value.Length<=0){
				strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString (2002);
			}else{
				strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString (2004);
			}
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true, false);
			return;
		}
        if (m_ipRegSMS.value.Length != 6)
        {
			strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5711);
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true, false);
            return;
        }
        sendRegister(m_ipRegPhone.value, m_ipRegPassword.value, m_ipRegSMS.value);
    }

    /// <summary>
    /// Opens loading with a timeout of 5. In OnLogin the data is sent as a login registration, in
    /// OnMiddleUI as a bind registration; in any other state nothing is sent, but the overlay is
    /// still shown.
    /// </summary>
    void sendRegister(string strPhone, string strPassword, string strCode)
    {
        LoadingUI.Instance.ShowLoading(5, LoadingTypeE.em_Type_Common);
        if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
            NetMgr.GetSingletonPtr().SendRegNORDETIALogin(strPhone, strPassword, strCode);
        else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
            NetMgr.GetSingletonPtr().SendRegBindNORDETIA(strPhone, strPassword, strCode);
    }

    /// <summary>
    /// The overlay opened here is closed by SynGetSMSCallback, or by SMSErrorCodeHandle for the
    /// error codes it lists.
    /// </summary>
    void sendGetSMS(string strPhone)
	{
		LoadingUI.Instance.ShowLoading(60, LoadingTypeE.em_Type_Common);
        NetMgr.GetSingletonPtr().SendGetSMS(strPhone);
    }
	
	/// <summary>
	/// If the panel is already hidden, it returns without closing the loading overlay.
	/// </summary>
	public void SynRegisterCallback()
	{
        if (!gameObject.activeSelf)
            return;

        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        
        this.Hide();
	}
	
	/// <summary>
	/// Any result other than 1 re-enables the get-code button and stops the countdown; only 1 keeps
	/// the countdown running. Results 0, 1 and 2 each show their own tip, and other values show
	/// none.
	/// </summary>
	public void SynGetSMSCallback(int iResult)
	{
		LoadingUI.Instance.CloseLoading (LoadingTypeE.em_Type_Common);
        if (iResult != 1)
        {
            SetGetSMSCodeBtState(true);
		}
		string strTips = string.Empty;
		switch (iResult) {
		case 0:
			strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5708);//获取验证码失败
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true, false);
			break;
		case 1:
			strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5709);//获取验证码成功
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true, false);
			break;
		case 2:
			strTips = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5710);//验证码已发送
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTips, true, false);
			break;
		}
	}

    /// <summary>
    /// The six registration error codes listed close the loading overlay and re-enable the get-code
    /// button; any other code is ignored here.
    /// </summary>
    public void SMSErrorCodeHandle(LOCAL_ERROR_CODE errorCode)
    {
        switch(errorCode)
        {
            case LOCAL_ERROR_CODE.EC_Register_SMS_TimeOut:
            case LOCAL_ERROR_CODE.EC_Register_Phone_Registered:
            case LOCAL_ERROR_CODE.EC_Register_SMS_NumMax:
            case LOCAL_ERROR_CODE.EC_Register_SMS_60S:
            case LOCAL_ERROR_CODE.EC_Register_Fail_Try_Again:
            case LOCAL_ERROR_CODE.EC_Register_Often:
                LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
                SetGetSMSCodeBtState(true);
                break;
        }
    }
	#endregion
}
