// Stand-in for UniWebView: loads nothing (no network); Load only records the url and no event fires on its own; a page's message arrives as from the native side, SendMessage("ReceivedMessage", "uniwebview://path?key=value&...").
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event ReceivedMessageDelegate OnReceivedMessage;
    public event LoadCompleteDelegate OnLoadComplete;
    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public string url;

    string m_loadedUrl;
    bool m_shown;
    string m_spinnerText;

    public void Load()
    {
        m_loadedUrl = url;
    }

    public void Show()
    {
        m_shown = true;
    }

    public void Hide()
    {
        m_shown = false;
    }

    public void SetSpinnerLabelText(string text)
    {
        m_spinnerText = text;
    }

    public void CleanCache()
    {
    }

    public void CleanCookie()
    {
    }

    void ReceivedMessage(string rawMessage)
    {
        if (OnReceivedMessage != null)
        {
            OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
        }
    }
}
