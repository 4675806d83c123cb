/*
 * Turns connection events and local error codes into UI reactions: hiding or showing the
 * connection tip, restarting the heartbeat wait, opening dialogs or the shop, and turning the UI
 * camera on or off. handleNet takes a numeric connection flag, picks a tip type and dialog mode
 * from the current game state in gameInfo, and passes them to handleNetTip, which does the UI
 * steps. handleException force-closes any loading screen, then routes each error code by game
 * state to the login or middle-scene helpers, FortuneCenterUI, Panel_Register or Panel_Shop.
 * handleNet clears the down flag and sets the connected flag on success.
 */
using UnityEngine;
using MileZa.Net;

public class NetStateHandle : Singleton<NetStateHandle>
{
    /// <summary>
    /// Set to true by handleNet on a successful connection; in this class it is otherwise changed
    /// only through the HasConnectService setter.
    /// </summary>
    private bool mHasConnectService = false;
    /// <summary>
    /// Cleared by handleNet on a successful connection; in this class it is otherwise changed only
    /// through the HasNetDown setter.
    /// </summary>
    private bool mHasNetDown = false;

    public bool HasConnectService
    {
        set { mHasConnectService = value; }
        get { return mHasConnectService; }
    }

    public bool HasNetDown
    {
        set { mHasNetDown = value; }
        get { return mHasNetDown; }
    }

    /// <summary>
    /// Does the UI steps for one tip type. modle picks the TipDialogUI mode and is only read by the
    /// Down, Maintenance and Full cases; unknown types do nothing.
    /// </summary>
    public void handleNetTip(gameConfig.NetTipType type, NetTipTypeE modle)
    {
        switch(type)
        {
            case gameConfig.NetTipType.Connect:
                {
                    // Connection restored: hide the reconnect tip and turn the UI camera back on,
                    // undoing what the Reconnect case did.
                    NetStateTips.Instance.Hide();
                    SetUiCameraEnable(true);
                }
                break;
            case gameConfig.NetTipType.Reconnect:
                {
                    // Stop the heartbeat wait while reconnecting, then show the tip and disable
                    // the UI camera so NGUI stops handling UI input until Connect or a failure
                    // case turns it back on.
                    Global.Instance.StopCoroutineByName("waitNextHeart");
                    NetStateTips.Instance.Show();
                    SetUiCameraEnable(false);
                }
                break;
            case gameConfig.NetTipType.Heart:
                {
                    // Stopping before starting makes each heartbeat restart the heartbeat wait
                    // from its beginning.
                    NetStateTips.Instance.Hide();
                    Global.Instance.StopCoroutineByName("waitNextHeart");
                    Global.Instance.StartCoroutineByName("waitNextHeart");
                }
                break;
            case gameConfig.NetTipType.Down:
                {
                    // Failure state: force-close any loading screen and the reconnect tip, show
                    // string table entry 1505 in the caller's dialog mode, and turn the UI camera
                    // back on so the dialog can receive clicks.
                    LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
                    NetStateTips.Instance.Hide();
                    TipDialogUI.Instance.ShowTips(modle, Util.LoadStringCsvFromDict(1505), true);
                    SetUiCameraEnable(true);
                }
                break;
            case gameConfig.NetTipType.Maintenance:
                {
                    // Same sequence as Down; only the message id differs, 1506 here and 1507 for
                    // Full.
                    LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
                    NetStateTips.Instance.Hide();
                    TipDialogUI.Instance.ShowTips(modle, Util.LoadStringCsvFromDict(1506), true);
                    SetUiCameraEnable(true);
                }
                break;
            case gameConfig.NetTipType.Full:
                {
                    LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
                    NetStateTips.Instance.Hide();
                    TipDialogUI.Instance.ShowTips(modle, Util.LoadStringCsvFromDict(1507), true);
                    SetUiCameraEnable(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maps a connection flag to tip handling. For flags 0, 1, 2 and 5 the tip is only handled in
    /// the states each branch lists. strSrvTips is only read for flag 4, and unknown flags are
    /// ignored.
    /// </summary>
    public void handleNet(int flag, string strSrvTips = "")
    {
        switch (flag)
        {
            case 0: //连接成功
                {
                    // The flags are updated in every state; only the Connect tip handling is
                    // limited to OnGame.
                    mHasNetDown = false;
                    if (!mHasConnectService)
                    {
                        mHasConnectService = true;
                    }

                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        handleNetTip(gameConfig.NetTipType.Connect, NetTipTypeE.game);
                    }
                }
                break;
            case 1: //重连
                {
                    // Reconnecting is only shown in game; in other states the tip and camera are
                    // left unchanged.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        handleNetTip(gameConfig.NetTipType.Reconnect, NetTipTypeE.game);
                    }
                }
                break;
            case 2: //掉线
                {
                    // The dialog mode follows the state: game, middle, load or login, with OnGuide
                    // reusing game mode.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        handleNetTip(gameConfig.NetTipType.Down, NetTipTypeE.game);
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                    {
                        handleNetTip(gameConfig.NetTipType.Down, NetTipTypeE.middle);
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLoading)
                    {
                        // While loading, the dialog is only shown once gameInfo has a LoadScene;
                        // before that the drop is ignored.
                        if (gameInfo.getInstance().LoadScene != null)
                        {
                            handleNetTip(gameConfig.NetTipType.Down, NetTipTypeE.load);
                        }
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
                    {
                        handleNetTip(gameConfig.NetTipType.Down, NetTipTypeE.login);
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGuide)
                    {
                        // In the guide, its highlight camera is turned off before the game-mode
                        // dialog is shown.
                        MonoSingleton<GuidePanelUI>.Instance.HighLightUICamera.gameObject.SetActive(false);
                        handleNetTip(gameConfig.NetTipType.Down, NetTipTypeE.game);
                    }
                }
                break;
            case 3: //Socket Timeout
                {
                    // A socket timeout is handled like a heartbeat in every state: the tip is
                    // hidden and the heartbeat wait restarts.
                    handleNetTip(gameConfig.NetTipType.Heart, NetTipTypeE.tip);
                }
                break;
            case 4: //服务器维护
                {
                    // Text sent by the server takes precedence: it is shown in load dialog mode in
                    // any state, after force-closing loading, and the state-based handling below
                    // is skipped. Unlike handleNetTip, this path leaves the reconnect tip and the
                    // UI camera as they are.
                    if (!string.IsNullOrEmpty(strSrvTips))
                    {
                        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
                        TipDialogUI.Instance.ShowTips(NetTipTypeE.load, strSrvTips, true);
                    }
                    else
                    {
                        // OnGame is matched by this separate check; the chain that follows starts
                        // again with OnGuide, which also uses game mode after hiding the guide
                        // highlight camera.
                        if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                        {
                            handleNetTip(gameConfig.NetTipType.Maintenance, NetTipTypeE.game);
                        }
                        if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGuide)
                        {
                            MonoSingleton<GuidePanelUI>.Instance.HighLightUICamera.gameObject.SetActive(false);
                            handleNetTip(gameConfig.NetTipType.Maintenance, NetTipTypeE.game);
                        }
                        else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                        {
                            // In the middle UI an open FortuneCenterUI handles the maintenance
                            // notice itself, with empty text; otherwise the middle-mode dialog is
                            // shown.
                            if (FortuneCenterUI.Instance.gameObject.activeSelf)
                            {
                                FortuneCenterUI.Instance.HandleNetTip(gameConfig.NetTipType.Maintenance, string.Empty);
                            }
                            else
                            {
                                handleNetTip(gameConfig.NetTipType.Maintenance, NetTipTypeE.middle);
                            }
                        }
                        else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLoading)
                        {
                            if (gameInfo.getInstance().LoadScene != null)
                            {
                                handleNetTip(gameConfig.NetTipType.Maintenance, NetTipTypeE.load);
                            }
                        }
                        else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
                        {
                            handleNetTip(gameConfig.NetTipType.Maintenance, NetTipTypeE.login);
                        }
                    }
                }
                break;
            case 5: //服务器人数已满
                {
                    // Routing mirrors the disconnect case but has no guide branch, so OnGuide
                    // shows nothing.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        handleNetTip(gameConfig.NetTipType.Full, NetTipTypeE.game);
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                    {
                        handleNetTip(gameConfig.NetTipType.Full, NetTipTypeE.middle);
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLoading)
                    {
                        if (gameInfo.getInstance().LoadScene != null)
                        {
                            handleNetTip(gameConfig.NetTipType.Full, NetTipTypeE.load);
                        }
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
                    {
                        handleNetTip(gameConfig.NetTipType.Full, NetTipTypeE.login);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Routes a local error code to the handler for the current state. Loading is force-closed
    /// first for every code, even when nothing else happens, as for EC_UNKNOWN or a state that a
    /// branch does not list.
    /// </summary>
    public void handleException(LOCAL_ERROR_CODE errorCode)
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        switch (errorCode)
        {
            case LOCAL_ERROR_CODE.EC_UNKNOWN:
                {
                    
                }
                break;
            case LOCAL_ERROR_CODE.EC_Login_1:
                {
                    // Reported only on the login screen; in other states nothing beyond closing
                    // loading happens.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
                    {
                        LoginExceptionHandle(errorCode);
                    }
                }
                break;
            case LOCAL_ERROR_CODE.EC_Login_2:
                {
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
                    {
                        LoginExceptionHandle(errorCode);
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                    {
                        // In the middle UI this code goes to FortuneCenterUI alone, with no tip
                        // from this class.
                        FortuneCenterUI.Instance.handleException(errorCode);
                    }
                }
                break;
            case LOCAL_ERROR_CODE.EC_checkAndGetUserInfo_1:
                {
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
                    {
                        LoginExceptionHandle(errorCode);
                    }
                    else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                    {
                        MiddleSenceExceptionHandle(errorCode);
                    }
                }
                break;
            case LOCAL_ERROR_CODE.EC_ImageIndex_ERROR:
            case LOCAL_ERROR_CODE.EC_NickName_ERROR:
            case LOCAL_ERROR_CODE.EC_Phonenum_ERROR:
                {
                    // These three codes are only reported in the middle UI.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                    {
                        MiddleSenceExceptionHandle(errorCode);
                    }
                }
                break;
            case LOCAL_ERROR_CODE.EC_registerUserInfo_1:
            case LOCAL_ERROR_CODE.EC_registerUserInfo_2:
            case LOCAL_ERROR_CODE.EC_registerUserInfo_3:
            case LOCAL_ERROR_CODE.EC_registerUserInfo_4:
            case LOCAL_ERROR_CODE.EC_GetUserInfo_Faild:
            {
                // The login helper is used on the login screen and the middle helper in the middle
                // UI; both look up the same error text.
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
                {
                    LoginExceptionHandle(errorCode);
                }
                else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_drawCoin_1:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_drawCoin_2:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    // Both the middle tip and FortuneCenterUI's own handler run for this code, the
                    // tip first.
                    MiddleSenceExceptionHandle(errorCode);
                    FortuneCenterUI.Instance.handleException(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_drawCoin_3:
        case LOCAL_ERROR_CODE.EC_depositCoin_1:
        case LOCAL_ERROR_CODE.EC_depositCoin_2:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_NORDETIABind_Have:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_PC_JJHLOGIN_ERROR:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    // If FortuneCenterUI is open it handles the code; otherwise
                    // MiddleSenceExceptionHandle runs, which returns before showing a tip for this
                    // code, so at most a missing-text log results.
                    if (FortuneCenterUI.Instance.gameObject.activeSelf)
                    {
                        FortuneCenterUI.Instance.handleException(errorCode);
                    }
                    else
                    {
                        MiddleSenceExceptionHandle(errorCode);
                    }
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_PC_NORDETIA_CLOSEBANK:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    // As with EC_drawCoin_2, the tip is shown and FortuneCenterUI is also told.
                    MiddleSenceExceptionHandle(errorCode);
                    FortuneCenterUI.Instance.handleException(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_ExchangeCharm_TooManyTimes:
        case LOCAL_ERROR_CODE.EC_ExchangeCharm_1:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_ExchangeCharm_2:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                    FortuneCenterUI.Instance.handleException(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_queryCharm_1:
        case LOCAL_ERROR_CODE.EC_ExchangeCharm_3:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    MiddleSenceExceptionHandle(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_Register_SMS_TimeOut:
        case LOCAL_ERROR_CODE.EC_Register_Phone_Registered:
        case LOCAL_ERROR_CODE.EC_Register_SMS_NumMax:
        case LOCAL_ERROR_CODE.EC_Register_SMS_60S:
        case LOCAL_ERROR_CODE.EC_Register_Fail_Try_Again:
        case LOCAL_ERROR_CODE.EC_Register_Often:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin || gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    // The tip is shown and then Panel_Register handles the code, in both the login
                    // and middle states.
                    LoginExceptionHandle(errorCode);
                    Panel_Register.Instance.SMSErrorCodeHandle(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_WiXin_Unauth:
            {
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin || gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    // The tip shows on the login screen or middle UI, and on the login screen the
                    // login UI is shown again.
                    LoginExceptionHandle(errorCode);
                }
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnLogin)
                {
                    LoginUI.Instance.Show();
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_WIN_ENOUGH:
        {
            if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
            {
                // Reported only in the middle UI, through the login helper, which differs from the
                // middle one only in its log text and in not skipping EC_PC_JJHLOGIN_ERROR.
                LoginExceptionHandle(errorCode);
            }
        }
        break;
        case LOCAL_ERROR_CODE.EC_Jinbi_NotEnough:
            {
                // Running out of coins in game opens the shop on the coin tab instead of a tip; in
                // other states the error text is shown.
                if(gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                {
                    Panel_Shop.Instance.Show(emShopTab.em_Shop_Coin);
                }
                else
                {
                    LoginExceptionHandle(errorCode);
                }
            }
            break;
        case LOCAL_ERROR_CODE.EC_Zuanshi_NotEnough:
            {
                // Same as coins, but the shop opens on the diamond tab.
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                {
                    Panel_Shop.Instance.Show(emShopTab.em_Shop_Diamond);
                }
                else
                {
                    LoginExceptionHandle(errorCode);
                }
            }
            break;
        default:
            {
                // Other codes show their looked-up text if there is any; codes without text are
                // dropped silently.
                string strTip = Util.FindErrorContentFromErrorType(errorCode);
                if (string.IsNullOrEmpty(strTip))
                    return;
                TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTip, true);
            }
            break;
        }
    }

    /// <summary>
    /// Turns NGUI event handling on the UI root camera on or off; does nothing if there is no
    /// UIRoot or its Camera child has no UICamera component.
    /// </summary>
    private void SetUiCameraEnable(bool bEnabled)
    {
        if (SceneMgr.Instance.UIRoot == null)
            return;

        GameObject UIRootCamera = SceneMgr.Instance.UIRoot.transform.FindChild("Camera").gameObject;
        if (UIRootCamera == null)
            return;
        UICamera _Camera = UIRootCamera.GetComponent<UICamera>();
        if (_Camera == null)
            return;
        _Camera.enabled = bEnabled;
    }

    /// <summary>
    /// Shows the error's text as a tip and closes the common loading screen; if no text is found it
    /// only logs and skips that close.
    /// </summary>
    private void LoginExceptionHandle(LOCAL_ERROR_CODE errorCode)
    {
        string strTip = Util.FindErrorContentFromErrorType(errorCode);
        if (string.IsNullOrEmpty(strTip))
        {
            Debug.Log("Can't find login error code:" + errorCode);
            return;
        }
        TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTip, true);
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        return;
    }

    private void MiddleSenceExceptionHandle(LOCAL_ERROR_CODE errorCode)
    {
        string strTip = Util.FindErrorContentFromErrorType(errorCode);
        if (string.IsNullOrEmpty(strTip))
        {
            Debug.Log("Can't find middle error code:" + errorCode);
            return;
        }
        // This code is looked up but never shown by this helper; handleException sends it to
        // FortuneCenterUI when that panel is open.
        if (errorCode == LOCAL_ERROR_CODE.EC_PC_JJHLOGIN_ERROR)
            return;
        TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, strTip, true);
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        return;
    }
}
