/*
 * Runs the asset panel, which has two tabs. The fortune tab turns a bank figure into a fetch
 * request, and the charm tab turns a typed amount into a deposit request in units of 1000. Opening
 * the panel or switching tabs calls clientQueryGold, which puts up the fortune loading overlay and
 * sends a query. The server's replies come back through the public handlers, which close that
 * overlay and either show a warning or reveal mainContent, and UpdateUI fills the figures from
 * gameInfo and BankDataMgr. Input listeners preview conversions as the user types, and Hide resets
 * the tabs so the next opening starts on the fortune tab.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MileZa.Net;
using UnityEngine;

public class FortuneCenterUI : UIBase
{

    private GameObject TipDialog;
    private UILabel TipsLabel;

    private GameObject Warning;
    private UILabel WarningLabel;

    private GameObject m_nordetiaBind;
    private GameObject m_SpriteContentFortune;      //面板正中间的容器
    private GameObject m_speriteContentCharm;       //标准造型

    int userLevel;                  //玩家等级
    int requirementLevel;           //条件等级

    private UILabel m_tips;
    private UILabel LabelCharmLittleTips;

    //资产管理
    private UIToggle m_tgCoin;              //进入资产管理页面的开关
    private UIToggle m_tgCharm;             //进入魅力兑换页面的开关

    //左标题
    private UILabel m_CoinText;             //面板左方的标题，显示的是“我的金币”
    private UILabel m_BankText;             //面板左方的标题，显示的是“银行存款”
    private UILabel m_AccessCoinText;       //面板左方的标题，显示的是“提取金界”
    private UILabel m_BankPwdText;          //面板左方的标题，显示的是“银行密码”

    //左内容
    private UILabel m_LabPocketGoldCoinNum;     //我的金币的个数，栗子：（10262）
    private UILabel m_LabBankGoldCoinNum;       //银行存款的个数
    private UIInput m_InpAccessGoldCoinNum;     //提取金币的银行存款的个数
    private UIInput m_InpBankPwd;               //银行密码

    //输入框的提示
    private UILabel m_GetCoinContent;           //提取后得到的金币数
    private UILabel m_LabInputCoinTips;         //输入提取金币的提示
    private UILabel m_LabInputPwdTips;          //输入的银行密码的提示

    //这是右标题
    private UILabel m_Label_Title_MyCharm;               //面板右方的标题，显示的是“我的金币”
    private UILabel m_Label_Title_surplusNumber;             //面板右方的标题，显示的是“银行存款”
    private UILabel m_Label_ConvertCharmText;       //面板右方的标题，显示的是“兑换魅力”
    private UILabel m_Label_BankPwdText;        //面板右方的标题，显示的是“银行密码”

    //右内容
    private UILabel m_LabCharmNum;              //魅力值的数量
    private UILabel m_LabConversionNum;         //银行存款的数量
    private UIInput m_InpAccessCharmNum;        //输入兑换魅力值的数量
    private UIInput m_InpBankPwdCharm;          //输入银行密码

    //输入框的提示
    private UILabel m_LabGetCoinTextContent;      //兑换后得到的金币个数
    private UILabel m_InpAccessCharmNumTips;      //输入魅力值的提示
    private UILabel m_InpBankPwdCharmTips;      //输入密码的提示

    //初始化设置金币面板
    private GameObject registerbank;            //初始化密保面板背景
    private UILabel labTitle;                   //初始化设置金币面板的标题
    private UILabel labBankPwd;                 //初始化设置金币面板的银行密码
    private UILabel labConfirmPwd;               //初始化设置金币面板的确认密保
    private UIInput Input_BankPwd;              //初始化设置金币面板的银行密码的输入框
    private UILabel Input_BankPwd_lab;
    private UIInput Input_ConfirmPwd;           //初始化设置金币面板的确认密保的输入框
    private UILabel Input_ConfirmPwd_lab;

    private GameObject mainContent;             //整个面板的主体容器

    private static FortuneCenterUI m_Instance = null;
    /// <summary>
    /// Fetched lazily from UIMgr by panel name and cached; if the lookup yields null it is tried
    /// again on the next access.
    /// </summary>
    public static FortuneCenterUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("FortuneCenterUI") as FortuneCenterUI;
            }
            return m_Instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        // Scratch references reused for lookups whose results need not be kept in a field.
        GameObject tempObj = null;
        UILabel tempLabel = null;

        //标题
        mainContent = Util.Child(transform, "MainContent");

        m_SpriteContentFortune = Util.Child(transform, "MainContent/Sprite_ContentFortune");

        m_speriteContentCharm = Util.Child(transform, "MainContent/Sprite_ContentCharm");

        //去掉下面的长条图片
        tempObj = Util.Child(transform, "MainContent/Sprite_ContentFortune/bottom_bg");
        tempObj.SetActive(false);

        tempObj = Util.Child(transform, "MainContent/Sprite_ContentCharm/Sprite_Bg_bottom");
        tempObj.SetActive(false);

        //关闭事件
        tempObj = Util.Child(transform, "Sprite_zhezhao");
        // The backdrop and the close button both route to onCloseBtClick, which plays a sound and
        // calls Hide.
        UIEventListener.Get(tempObj).onClick = onCloseBtClick;
        tempObj = Util.Child(transform, "Button_Close");
        UIEventListener.Get(tempObj).onClick = onCloseBtClick;
        //标题
        tempObj = Util.Child(transform, "Sprite_Title_Bg/Label_Title");
        tempLabel = tempObj.GetComponent<UILabel>();
        tempLabel.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(10001);       //“资产管理”

        tempObj = Util.Child(transform, "MainContent/Sprite_ContentFortune/Button_Fetch");
        UIEventListener.Get(tempObj).onClick = OnFetchBtClick;                              //“提取”按钮

        tempObj = Util.Child(transform, "MainContent/Sprite_ContentCharm/Button_exchange"); //“兑换魅力”按钮
        UIEventListener.Get(tempObj).onClick = OnStorageBtClick;

        //--------- 资产管理内容 ---------//

        //点击“資產管理”按钮进入资产管理页面
        m_tgCoin = Util.Get<UIToggle>(transform, "MainContent/Sprite_TabsFortune");
        // onChange fires whenever a toggle's state changes, including when it turns off, so each
        // tab handler checks its own toggle's value before doing anything.
        EventDelegate.Add(m_tgCoin.onChange, OnFortuneSelect);
        m_tgCoin.customSet = true;

        //点击“魅力兑换”按钮进入魅力兑换页面
        m_tgCharm = Util.Get<UIToggle>(transform, "MainContent/Sprite_Tabscharm");
        EventDelegate.Add(m_tgCharm.onChange, OnCharmSelect);
        m_tgCharm.customSet = true;

        //--------- 资产管理左标题 ---------//

        //我的金币
        m_CoinText = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/CoinText");
        m_CoinText.text = Util.LoadStringCsvFromDict(10002);

        //银行存款
        m_BankText = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/BankText");
        m_BankText.text = Util.LoadStringCsvFromDict(10013);

        //提取金币
        m_AccessCoinText = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/AccessCoinText");
        m_AccessCoinText.text = Util.LoadStringCsvFromDict(10003);

        //银行密码
        m_BankPwdText = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/BankPwdText");
        m_BankPwdText.text = Util.LoadStringCsvFromDict(10008);

        //输入要提取的银行金币
        m_LabInputCoinTips = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/Input_AccessCoinInput/Label");
        m_LabInputCoinTips.text = Util.LoadStringCsvFromDict(2034);

        //输入银行密码
        m_LabInputPwdTips = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/Input_BankPassword/Label");
        m_LabInputPwdTips.text = Util.LoadStringCsvFromDict(2035);

        //--------- 资产管理右内容 ---------//

        //提取银行金币后得到的金币个数
        m_GetCoinContent = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/Label_coin_Content");
        // Starts at zero and is rewritten by OnInputChanged as the fetch amount is typed.
        m_GetCoinContent.text = "0";

        //我的金币个数
        m_LabPocketGoldCoinNum = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/Sprite_ShowCoinNumber/Label_ConvertNumber");
        m_LabPocketGoldCoinNum.text = "0";
        // Shows the player's current coin count right away; UpdateUI overwrites it once the server
        // answers.
        Util.SetLabelColorByNumber(m_LabPocketGoldCoinNum, gameInfo.getInstance().UserSelf.CoinCount);

        //银行存款的个数
        m_LabBankGoldCoinNum = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentFortune/Sprite_ShowBankNumber/Label_ShowBankNumber");
        m_LabBankGoldCoinNum.text = "0";

        //输入的要提取的金币个数
        m_InpAccessGoldCoinNum = Util.Get<UIInput>(transform, "MainContent/Sprite_ContentFortune/Input_AccessCoinInput");
        // The listener list is replaced with a new empty one before OnInputChanged is added, so
        // any delegates that were in the old list no longer run.
        m_InpAccessGoldCoinNum.onChange = new System.Collections.Generic.List<EventDelegate>();
        EventDelegate.Add(m_InpAccessGoldCoinNum.onChange, OnInputChanged);

        //输入的银行密码
        m_InpBankPwd = Util.Get<UIInput>(transform, "MainContent/Sprite_ContentFortune/Input_BankPassword");

        //--------- 魅力兑换左标题 ---------//

        //我的魅力值
        m_Label_Title_MyCharm = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentCharm/Label_Title_MyCharm");
        // The charm tab's two titles reuse string ids 10002 and 10013 from the fortune tab's left
        // titles.
        m_Label_Title_MyCharm.text = Util.LoadStringCsvFromDict(10002);

        //兑换后得到的魅力值
        m_Label_Title_surplusNumber = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentCharm/Label_Title_surplusNumber");
        m_Label_Title_surplusNumber.text = Util.LoadStringCsvFromDict(10013);

        //兑换魅力值
        m_Label_ConvertCharmText = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentCharm/Label_ConvertCharmText");
        m_Label_ConvertCharmText.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(10014);

        //银行密码
        m_Label_BankPwdText = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentCharm/Label_BankPwdText");
        m_Label_BankPwdText.text = Util.LoadStringCsvFromDict(10011);

        //---魅力兑换右内容---//
        //输入兑换的魅力值
        m_InpAccessCharmNumTips = transform.FindChild("MainContent/Sprite_ContentCharm/Input_ConvertCharm/Label").GetComponent<UILabel>();
        m_InpAccessCharmNumTips.text = Util.LoadStringCsvFromDict(2036);

        //我的魅力值
        m_LabCharmNum = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentCharm/Sprite_showCharmNumber/Label_CharmNumber");
        m_LabCharmNum.text = "0";

        //银行存款
        m_LabConversionNum = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentCharm/Sprite_ConvertNumber/Label_ConvertNumber");
        m_LabConversionNum.text = "0";

        //输入兑换的魅力值
        m_InpAccessCharmNum = Util.Get<UIInput>(transform, "MainContent/Sprite_ContentCharm/Input_ConvertCharm");
        m_InpAccessCharmNum.onChange = new System.Collections.Generic.List<EventDelegate>();

        //兑换后的金币个数
        m_LabGetCoinTextContent = Util.Get<UILabel>(transform, "MainContent/Sprite_ContentCharm/Labe_GetCoinTextContent");

        // Added after this input's list was replaced with an empty one above, so OnStorageInput is
        // the only handler on it.
        EventDelegate.Add(m_InpAccessCharmNum.onChange, OnStorageInput);

        //设置提示文本
        m_tips = Util.Get<UILabel>(transform, "Label_Tips/Label");

        //警告
        Warning = Util.Child(transform, "Warning");
        // The warning object and its label are shared by ShowWarning, HandleNetTip and
        // handleException.
        WarningLabel = Util.Get<UILabel>(Warning, "Label");
    }

    /// <summary>
    /// “输入兑换魅力值”UIInput的值发生变化
    /// </summary>
    private void OnStorageInput()
    {
        long charmNum;                                                                          //输入框的数字，非数字时为0
        long.TryParse(m_InpAccessCharmNum.value, out charmNum);
        // Integer division previews the exchange: 2500 gives 2 and 999 gives 0. Text that does not
        // parse leaves charmNum at 0, so the preview shows 0.
        m_LabGetCoinTextContent.text = (charmNum / 1000).ToString();
    }

    /// <summary>
    /// 要提取金币的UIInput的值发生变化
    /// </summary>
    private void OnInputChanged()
    {
        long result = 0;                                                                        //输入框的数字
        long.TryParse(m_InpAccessGoldCoinNum.value, out result);
        // Previews the fetch at 1000 per unit, so typing 3 shows 3000. Non-numeric text yields 0.
        m_GetCoinContent.text = (result * 1000).ToString();
    }

    public void OnFortuneSelect()
    {
        // Hide sets m_tgCoin back to true, which can raise this callback. Returning while the
        // panel's object is inactive keeps that reset from sending a query.
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (!m_tgCoin.value)      //资产管理按钮没有被按下的时候
        {
            return;
        }
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);

        m_tips.text = Util.LoadStringCsvFromDict(10006);

        // Refreshes this tab's figures. The loading overlay stays up until a reply handler closes
        // it.
        clientQueryGold();      //查询用户身上的银行代码
    }

    public void OnCharmSelect()
    {
        // There is no activeSelf check here. When Hide sets this toggle to false, this value check
        // already ignores the change.
        if (!m_tgCharm.value)                                //魅力兑换的按钮没有被按下的时候
        {
            return;
        }
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        m_tips.text = Util.LoadStringCsvFromDict(10005);
        clientQueryGold();
    }

    /// <summary>
    ///  “提取”按钮的回调函数
    /// </summary>
    /// <param name="go"></param>
    private void OnFetchBtClick(GameObject go)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);

        // Parses the figure currently shown on the bank label and uses it as the upper limit for
        // the fetch. If it reads 123.45, a count of 124 is refused and 123 passes.
        float goldCoin = float.Parse(m_LabBankGoldCoinNum.text.Trim());

        long count = 0;
        // Empty or non-numeric input leaves count at 0, which the next check rejects with tip
        // 2061.
        if (!string.IsNullOrEmpty(m_InpAccessGoldCoinNum.value.Trim()))
        {
            long.TryParse(m_InpAccessGoldCoinNum.value.Trim(), out count);
        }

        if (count <= 0)
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2061), true);
            return;
        }

        if (count > goldCoin)
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2058), true);
            return;
        }

        if (goldCoin >= count && count > 0)
        {
            LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Fortune);
            // The typed count and the typed bank password are sent as they are; the password gets
            // no local check.
            NetMgr.GetSingletonPtr().SendFetchGold(count, m_InpBankPwd.value);
        }
    }

    /// <summary>
    /// 魅力兑换的按钮事件
    /// </summary>
    /// <param name="go"></param>
    private void OnStorageBtClick(GameObject go)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        userLevel = gameInfo.getInstance().UserSelf.Level + 1;
        requirementLevel = 0;
        if (userLevel < requirementLevel)
        {
            return;
        }
        // The deposit limit is the player's pocket coin count, not the bank figure.
        long maxCount = gameInfo.getInstance().UserSelf.CoinCount;

        // Empty input, the literal text "null" and "0" all go straight to tip 2054 without being
        // parsed.
        if (m_InpAccessCharmNum.value != string.Empty && !m_InpAccessCharmNum.value.Equals("null") && m_InpAccessCharmNum.value != "0")
        {
            long count;
            long.TryParse(m_InpAccessCharmNum.value, out count);

            // A count above the pocket coins is refused first, for example 5000 with 3000 coins.
            if (count > maxCount)
            {
                TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(10010), true);
                return;
            }
            else if (count >= 1000 && (count % 1000) == 0)
            {
                NetMgr.GetSingletonPtr().SendDepositGold(count / 1000);

                LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_Fortune);
            }
            else
            {
                TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(10007), false);
            }
        }
        else
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2054), false);
            return;
        }
    }

    //关闭按钮
    public void onCloseBtClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        Hide();
    }

    #region 网络请求操作
    /// <summary>
    /// Called by Show, by both tab handlers and after a successful password setup. Each call puts
    /// up the em_Type_Fortune overlay before the query is sent.
    /// </summary>
    public void clientQueryGold()
    {
        LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Fortune);
        NetMgr.GetSingletonPtr().SendQueryGold();
    }
    #endregion

    #region 处理返回操作

    /// <summary>
    /// 处理服务器端返回的金币状态状态
    /// </summary>
    /// <param name="result"></param>
    public void HandleBankState(int result, string msg)
    {
        // Passes the server's result and message unchanged to RealShow.
        RealShow(result, msg);
    }

    /// <summary>
    /// 设置密码返回结果
    /// 0:未设置密保
    /// 1:设置成功
    /// 2:设置失败
    /// </summary>
    /// <param name="result"></param>
    public void HandleSetBankPwd(int result)
    {
        // The overlay is closed first for every result; values other than 0, 1 and 2 do nothing
        // further.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Fortune);
        if (result == 0)
        {
            registerbank.SetActive(true);
            m_tips.text = Util.LoadStringCsvFromDict(2041);
        }
        else if (result == 1)
        {
            registerbank.SetActive(false);

            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2045), false);

            // After a successful setup the bank state is queried again so the panel picks up the
            // new state.
            clientQueryGold();
            LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_Fortune);
        }
        else if (result == 2)
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2046), false);
        }
    }

    /// <summary>
    /// 系统警告
    /// </summary>
    /// <param name="type"></param>
    public void HandleNetTip(gameConfig.NetTipType type, string tips = "")
    {
        // Only the Maintenance type changes the display; every other type just closes the overlay.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Fortune);
        if (type == gameConfig.NetTipType.Maintenance)
        {
            Warning.SetActive(true);
            // A null or empty tips string falls back to string 2053.
            if (string.IsNullOrEmpty(tips))
            {
                WarningLabel.text = Util.LoadStringCsvFromDict(2053);
            }
            else
            {
                WarningLabel.text = tips;
            }
        }
    }
    /// <summary>
    /// 处理网络异常
    /// </summary>
    /// <param name="error"></param>
    public void handleException(LOCAL_ERROR_CODE error)
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Fortune);
        // These are separate checks, and a code that matches none of the four only closes the
        // overlay. The two login codes use the panel's own warning, while the fetch and charm
        // failures use a tip dialog.
        if (error == LOCAL_ERROR_CODE.EC_PC_JJHLOGIN_ERROR)
        {
            Warning.SetActive(true);
            WarningLabel.text = Util.LoadStringCsvFromDict(2051);
        }
        if (error == LOCAL_ERROR_CODE.EC_Login_2)
        {
            Warning.SetActive(true);
            WarningLabel.text = Util.LoadStringCsvFromDict(2052);
        }
        if (error == LOCAL_ERROR_CODE.EC_drawCoin_2)//取金币失败
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2059), true);
        }
        if (error == LOCAL_ERROR_CODE.EC_ExchangeCharm_2)//取魅力失败
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(1050), true);
        }
    }

    /// <summary>
    /// 处理服务器返回的取金币结果
    /// </summary>
    /// <param name="gold"></param>
    public void handleFetchGold(long gold)
    {
        // Stores the server's new bank amount in BankDataMgr. This method does not refresh the
        // labels; UpdateUI reads BankNum when it runs.
        Singleton<BankDataMgr>.Instance.BankNum = gold;
        TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(4801), true);
    }

    /// <summary>
    /// 处理服务器返回的存金币结果
    /// </summary>
    /// <param name="gold"></param>
    public void DepositGoldCallback(long gold)
    {
        // Handled the same way as handleFetchGold: the returned amount replaces BankNum and the
        // shared tip 4801 is shown.
        Singleton<BankDataMgr>.Instance.BankNum = gold;
        TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(4801), true);
    }

    public void CharmExchangeCallback(MsgEntityCharmValue value)
    {
        // Hands the charm value and restOptTimes to BankDataMgr and shows the same tip 4801; this
        // method updates no label.
        Singleton<BankDataMgr>.Instance.UpdateCharmData(value.charmValue, value.restOptTimes);
        TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(4801), true);
    }
    #endregion

    #region 显示与隐藏
    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        SetVisible(true);
        // The content stays hidden until a server reply reaches RealShow or UpdateUI. The tip is
        // reset to the fortune tab's text because Hide leaves m_tgCoin selected.
        mainContent.SetActive(false);
        m_tips.text = Util.LoadStringCsvFromDict(10006);
        clientQueryGold();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    private void Hide()
    {
        SetVisible(false);
        //归原
        m_tgCoin.value = true;
        m_tgCharm.value = false;
        mainContent.SetActive(false);
    }

    private void RealShow(int result = -1, string msg = "")
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Fortune);
        // Result 0 shows a warning and keeps the content hidden. Any other value, including the
        // default -1, reveals it.
        if (result == 0)
        {
            ShowWarning(msg);
            mainContent.SetActive(false);
        }
        else
        {
            mainContent.SetActive(true);
        }
    }

    /// <summary>
    /// 显示警告
    /// </summary>
    /// <param name="msg"></param>
    private void ShowWarning(string msg = "")
    {
        Warning.SetActive(true);
        // An empty msg falls back to string 2071.
        WarningLabel.text = msg == string.Empty ? Util.LoadStringCsvFromDict(2071) : msg;
    }

    /// <summary>
    /// 更新GUI显示
    /// </summary>
    /// <param name="emType"></param>
    public void UpdateUI(emBankDataType emType = emBankDataType.em_Bank_Coin)
    {
        // Updates that arrive while the panel's object is inactive are dropped; the next Show
        // queries again.
        if (!gameObject.activeSelf)
        {
            return;
        }

        mainContent.SetActive(true);
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Fortune);
        // For any other data type the method only reveals the content and closes the overlay.
        if (emType == emBankDataType.em_Bank_Coin)
        {
            long coinNum = gameInfo.getInstance().UserSelf.CoinCount;

            long bankNum = Singleton<BankDataMgr>.Instance.BankNum;


            Util.SetLabelColorByNumber(m_LabPocketGoldCoinNum, coinNum);
            // BankNum is divided by 100 as a decimal and rounded to two places: 12345 becomes
            // 123.45 and 7 becomes 0.07.
            Util.SetLabelColorByNumber(m_LabBankGoldCoinNum, Math.Round(bankNum / (decimal)100, 2));

            // The charm tab mirrors the fortune tab: pocket coins go on its charm label and the
            // scaled bank amount on its conversion label.
            Util.SetLabelColorByNumber(m_LabCharmNum, coinNum);
            Util.SetLabelColorByNumber(m_LabConversionNum, Math.Round(bankNum / (decimal)100, 2));
        }
    }
    #endregion
}
