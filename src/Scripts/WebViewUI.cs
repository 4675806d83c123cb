/*
 * Opens a native web view for an external login page and passes the result to the game server.
 * OpenUrl attaches or reuses a UniWebView, subscribes four callbacks and loads the address. Reset
 * unsubscribes those callbacks, hides the view and drops the reference. When the page sends an
 * externallogincomplete message, the web view's cache and cookies are cleared, and its token,
 * casino id and user id go to the server.
 */
using UnityEngine;
using System;


public class WebViewUI : UIBase
{
    /// <summary>
    /// Inset applied on the top edge when the screen is not in portrait.
    /// </summary>
    const int VIEW_OFFSET = 100;

    public static WebViewUI m_Instance = null;
    public static WebViewUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = UIMgr.Instance.GetPanelComponent("WebViewUI") as WebViewUI;
            }

            return m_Instance;
        }
    }

    UniWebView m_uniWebView = null;

    string m_strErrorMsg;

    GameObject m_objWebView;

    protected override void V_Init()
    {
        base.V_Init();

        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_WebView;
        
        m_objWebView = transform.FindChild("Sprite_Web").gameObject;

    }

    public void Reset()
    {
        // Requires a web view attached by OpenUrl, because m_uniWebView is used here without a
        // null check.
        m_uniWebView.OnReceivedMessage -= new UniWebView.ReceivedMessageDelegate(OnReceivedMessage);
        m_uniWebView.OnLoadComplete -= new UniWebView.LoadCompleteDelegate(OnLoadComplete);
        m_uniWebView.InsetsForScreenOreitation -= new UniWebView.InsetsForScreenOreitationDelegate(InsetsForScreenOreitation);
        m_uniWebView.OnWebViewShouldClose -= new UniWebView.WebViewShouldCloseDelegate(HandleOnWebViewShouldClose);
        m_uniWebView.Hide();
        m_uniWebView = null;
    }
    public void OpenUrl(string strUrl)
    {
        // Initializes on demand, so the panel can be opened directly through this call.
        if (!bInit)
        {
            V_Init();
        }

        if (string.IsNullOrEmpty(strUrl))
        { return; }

        // Reuses the component already on this object and adds one only the first time.
        m_uniWebView = GetComponent<UniWebView>();
        if (m_uniWebView == null)
        {

            m_uniWebView = gameObject.AddComponent<UniWebView>();
            if (m_uniWebView == null)
            {
                return;
            }
        }

        m_uniWebView.url = strUrl;
        m_strErrorMsg = string.Empty;

        // Handlers are added on every open and removed only by Reset, so each open should be
        // paired with a Reset to avoid duplicate callbacks.
        m_uniWebView.OnReceivedMessage += OnReceivedMessage;
        m_uniWebView.OnLoadComplete += OnLoadComplete;


        m_uniWebView.InsetsForScreenOreitation += InsetsForScreenOreitation;
        m_uniWebView.OnWebViewShouldClose += HandleOnWebViewShouldClose;

        SetVisible(true);
        Debug.Log("WebViewUI OpenLoginUrl");

        // Load starts the request. OnLoadComplete shows the view again on success and stores the
        // error text on failure.
        m_uniWebView.Load();
        m_uniWebView.Show();
        m_uniWebView.SetSpinnerLabelText(CSVLoadMgr.Instance.m_stringCSV.GetString(10009));

    }
    public void Hide()
    {
        SetVisible(false);
    }
    bool HandleOnWebViewShouldClose(UniWebView webView)
    {
        Reset();
        Hide();
        return true;
    }
    void OnGUI()
    {
        GUI.skin.button.fontSize = 30;

        // While a web view exists, an immediate-mode button in the top-left 200 by 100 area hides
        // it and tears it down.
        if (m_uniWebView != null && GUI.Button(new Rect(0, 0, 200, 100), "Thoát"))
        {
            m_uniWebView.Hide();
            this.Reset();
            this.Hide();
        }
    }

    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        // Portrait gets no insets; any other orientation pushes the view down from the top by
        // VIEW_OFFSET.
        if (orientation == UniWebViewOrientation.Portrait)
        {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        }

        return new UniWebViewEdgeInsets(VIEW_OFFSET, 0, 0, 0);
    }

    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        // Only the externallogincomplete path is handled, and other messages are ignored. Its args
        // must hold token, casinoid and userid.
        if (string.Equals(message.path, "externallogincomplete"))
        {
            string strToken = string.Empty;
            string strCasionID = string.Empty;
            string strUserID = string.Empty;

            strToken = message.args["token"];
            strCasionID = message.args["casinoid"];
            strUserID = message.args["userid"];

            externallogincomplete(strToken, strCasionID, strUserID);


        }
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            webView.Show();
        }
        else
        {
            m_strErrorMsg = errorMessage;
        }
    }


    public void externallogincomplete(string strToken, string strCasionID, string strUserID)
    {
        if (m_uniWebView != null)
        {
            // Cache and cookies are cleared before sending, so the next page opened starts without
            // this session.
            m_uniWebView.CleanCache();
            m_uniWebView.CleanCookie();
        }

        SendTokenToServer(strToken, strCasionID, strUserID);

    }

    public void SendTokenToServer(string strToken, string strCasionID, string strUserID)
    {
        // The token is stored in Global before the request. The web view is torn down, and the
        // loading overlay waits up to 10 seconds for the login reply.
        Global.Instance.TOKEN = strToken;

        LoadingUI.Instance.ShowLoading(10.0f, LoadingTypeE.em_Type_Common);

        Reset();
        Hide();

        MileZa.Net.NetMgr.GetSingletonPtr().SendW88Login(strToken, strCasionID, strUserID);
    }
}
