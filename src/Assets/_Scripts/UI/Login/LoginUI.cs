/*
 * Runs the login screen. On Start it registers its own UIRoot with SceneMgr, sets the game state
 * to OnLogin, loads the stored account from userInfo.xml into gameInfo, and then shows the panel.
 * Show runs V_Init the first time, and V_Init wires the buttons. The W88 button opens a web page
 * in WebViewUI. Guest and NORDETIA login each show a five-second loading overlay and then send a
 * request through NetMgr, with NORDETIA login checking input lengths first. Escape quits the
 * application unless a load is in progress.
 */
using UnityEngine;
using MileZa.Net;
using System.IO;
using System.Xml;
using System;

public class LoginUI : UIBase {
    /// <summary>
    /// Cached panel instance, filled lazily by the Instance getter.
    /// </summary>
    static public LoginUI m_Instance = null;
    GameObject m_objNORDETIALoginUI = null;
    //接金海界面登录按钮的对象
    GameObject m_objNORDETIALoginBt= null;
    //接金海界面注册按钮的对象
    GameObject m_objNORDETIARegBt = null;
    //微信授权按钮
    GameObject m_objWXAuthLoginBt = null;
    UIInput m_ipNORDETIAAccount;
    UIInput m_ipNORDETIAPassword;

    void Awake() {
    }

    void Start() {
        //登陆UI自己的UIROOT
        SceneMgr.Instance.SetUIRoot(transform.parent.parent.GetComponent<UIRoot>());

        //修改游戏状态
        gameInfo.getInstance().CurrentState = gameConfig.GameState.OnLogin;

        //获取本地信息
        SetupXmlData();

        //显示登陆界面
        Instance.Show();
    }

    /// <summary>
    /// Looks up the "LoginUI" panel through UIMgr only while the cache is null, and the cast with
    /// as gives null if that panel is not a LoginUI, which is why V_Init checks Instance first.
    /// </summary>
    static public LoginUI Instance {
        get {
            if (m_Instance == null) {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("LoginUI") as LoginUI;
            }
            return m_Instance; 
        } 
    }



    //初始化窗口数据
    override protected void V_Init() {
        // Without a registered LoginUI panel, initialisation stops here and base.V_Init never
        // runs.
        if (Instance == null)
        {
            return;
        }
        base.V_Init();
        
        //专门用于安卓平台下显示的UI，其他平台不用显示
        GameObject Obj = null;
        UILabel label = null;
        
        // FindChild(...).gameObject needs each named child to exist under this transform, so these
        // names must match the panel's hierarchy.
        Obj = transform.FindChild("Sprite_W88Login").gameObject;
        UIEventListener.Get(Obj).onClick = OnW88LoginBtClick;
        UIEventListener.Get(transform.FindChild("Sprite_GuestLogin").gameObject).onClick = onGuestLoginBtClick;
        m_objNORDETIALoginUI = transform.FindChild("Panel_NORDETIALogin").gameObject;
        m_objNORDETIALoginBt = m_objNORDETIALoginUI.transform.FindChild("Sprite_LoginBt").gameObject;
        UIEventListener.Get(m_objNORDETIALoginBt).onClick = onNORDETIAUiLoginBtClick;
        m_objNORDETIARegBt = m_objNORDETIALoginUI.transform.FindChild("Sprite_RegisterBt").gameObject;
        UIEventListener.Get(m_objNORDETIARegBt).onClick = onNORDETIAUiRegisterBtClick;
        m_ipNORDETIAAccount = m_objNORDETIALoginUI.transform.FindChild("Input_Account").GetComponent<UIInput>();
        m_ipNORDETIAPassword = m_objNORDETIALoginUI.transform.FindChild("Input_Password").GetComponent<UIInput>();

        //接金海UI
        if (!Global.Instance.ANDROIDUISHOW)
        {
            Obj = transform.parent.FindChild("Logo").gameObject;
            if (Obj != null)
            {
                Obj.SetActive(false);
            }
            Obj = transform.FindChild("Panel_NORDETIALogin").gameObject;
            if (Obj != null)
            {
                Obj.SetActive(false);
            }
        }
    }


    //窗口（脚本）销毁前调用this 
    protected override void V_OnDestroy() {
        base.V_OnDestroy();
        // Stops any coroutines running on this behaviour before it goes away.
        StopAllCoroutines();
    }

    protected override void V_Update() {
        base.V_Update();
        // Escape quits only when no loading overlay is active, so pressing it while a login
        // request is pending does not exit.
        if (Input.GetKeyDown(KeyCode.Escape) && !LoadingUI.Instance.IsLoading)
        {
            Application.Quit();
        }
    }

    //login 注册UI调用
    public void Show()
    {
        // Initialises on first show only, while the UIBase flag bInit is still false.
        if (!bInit) {
            V_Init(); 
        }
        SetVisible(true);
    }
    //W88登录点击
    void OnW88LoginBtClick(GameObject obj) {
        
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        //跳转网页
        WebViewUI.Instance.OpenUrl("https://login.example/fishing/login.php?ul=vi");
    }
    //游客登录点击
    void onGuestLoginBtClick(GameObject obj) {
        
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        sendGuestLogin();
    }

    //接金海登录
    void onNORDETIAUiLoginBtClick(GameObject obj)
    {
        
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        //输入验证
        string strMessage="";
        // The account must be 4 to 16 characters: empty shows string 2001 and any other bad length
        // shows 2003, so "abc" (3) gets 2003; the password must be 6 to 20, with 2002 for empty
        // and 2004 otherwise, so "12345" gets 2004.
        if (m_ipNORDETIAAccount.value.Length < 4 || m_ipNORDETIAAccount.value.Length > 16)
        {
            if (m_ipNORDETIAAccount.value.Length <= 0)
            {
                strMessage = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2001);
            }
            else
            {
                strMessage = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2003);
            }
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strMessage, true, false);
            return;
        }
        if (m_ipNORDETIAPassword.value.Length < 6 || m_ipNORDETIAPassword.value.Length > 20)
        {
            if (m_ipNORDETIAPassword.value.Length <= 0)
            {
                strMessage = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2002);
            }
            else
            {
                strMessage = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2004);
            }
            TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strMessage, true, false);
            return;
        }
        sendNORDETIALogin(m_ipNORDETIAAccount.value, m_ipNORDETIAPassword.value);
    }
    //接金海注册
    void onNORDETIAUiRegisterBtClick(GameObject obj)
    {
        
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        Panel_Register.Instance.Show();
    }
    //发送游客登录
    void sendGuestLogin(){
        //显示请等待
        LoadingUI.Instance.ShowLoading(5f, LoadingTypeE.em_Type_Login);
        NetMgr.GetSingletonPtr().SendLogin();
    }
    //发送接金海登录信息
    void sendNORDETIALogin(string strAccount, string strPassword)
    {
        //显示请等待
        LoadingUI.Instance.ShowLoading(5f, LoadingTypeE.em_Type_Login);
        NetMgr.GetSingletonPtr().SendNORDETIALogin(strAccount, strPassword);
    }
    //发送接金海注册信息
    void sendRegister(string strPhone,string strPassword,string strCode)
    {
        //显示请等待
        LoadingUI.Instance.ShowLoading(5f, LoadingTypeE.em_Type_Login);
        // Registration follows the same overlay-then-send order, passing phone, password and code
        // to NetMgr.
        NetMgr.GetSingletonPtr().SendRegNORDETIALogin(strPhone, strPassword, strCode);
    }
    //本地终端存储的数据获取
    void SetupXmlData()
    {
        // Defaults used when no saved file exists: an empty account and id -1.
        string userAccount=string.Empty;
        int userId=-1;
        //获取本地xml账号信息，若不存在则新建
        XmlDocument xDoc = new XmlDocument();
        // A null resolver keeps XmlDocument from fetching any external resources the file refers
        // to.
        xDoc.XmlResolver = null;
        string path = Application.persistentDataPath + "/userInfo.xml";
        if (File.Exists(path))
        {
            // The account comes from the text of userInfo/userId, while the NORDETIA id is read
            // from userInfo/Id as an integer.
            xDoc.Load(path);
            //id硬盘数据
            XmlElement theAccountName = null;
            theAccountName = (XmlElement)xDoc.SelectSingleNode("userInfo/userId");
            userAccount = theAccountName.InnerText;
            //接金海userId
            theAccountName = (XmlElement)xDoc.SelectSingleNode("userInfo/Id");

            if(theAccountName != null)
            {
                userId = Convert.ToInt32(theAccountName.InnerText);
            }
            else
            {
                // If the file has no Id element, one holding "-1" is appended and the file is
                // saved, so later launches find it.
                XmlElement root = (XmlElement)xDoc.SelectSingleNode("userInfo");
                XmlElement newNode= xDoc.CreateElement("Id");
                root.AppendChild(newNode);
                newNode.InnerText = "-1";
                xDoc.Save(path);
            }
           
        }
        else
        {
            //产生新的账号，并设置第一次启动的加载页面
            userAccount = MonoSingleton<netManager>.Instance.getUDID();
            userId = -1;
        }
        // These values are set on every path: the nickname is always reset to "Guest" and nickTxt
        // is cleared.
        gameInfo.getInstance().UserNickName = "Guest";
        gameInfo.getInstance().UserAccount = userAccount;
        gameInfo.getInstance().UserId = userId;
        gameInfo.getInstance().nickTxt = null;
    }
}
