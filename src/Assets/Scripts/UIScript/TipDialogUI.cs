/*
 * Shows a single modal tip with an OK button and an optional cancel button, and runs a follow-up
 * action when OK is pressed. Callers use ShowTip or ShowTips, which both pass through
 * ShowTipDialog. That method stores the tip type, activates the panel, sets the label text, and
 * lays the buttons out again only when switching between one and two buttons. onOKBtClick reads
 * the stored type to choose what to do next: reconnect, go back to the load scene, go back to the
 * middle scene, or nothing. Cancel quits the application.
 */
using UnityEngine;
using MileZa.Net;



public class TipDialogUI : UIBase
{
    static private TipDialogUI _instance = null;
    public static TipDialogUI Instance
    {
        get
        {
            // The lookup goes through UIMgr on first access. The "as" cast yields null if the
            // component is not a TipDialogUI, so a later access tries the lookup again.
            if (_instance == null)
            {
                _instance = UIMgr.Instance.GetPanelComponent("TipDialogUI") as TipDialogUI;
            }
            return _instance;
        }
    }

    // 按钮 [OK]
    private GameObject _okButton;

    // 按钮 [CANCEL]
    private GameObject _cancelButton;

    // UILabel
    private UILabel _uiLabel;

    // 提示类型
    private NetTipTypeE _selectType;

    // 是否双按钮
    private bool _isDouble;

    /// <summary>
    /// _onePos centres OK horizontally, and _twoPos shifts it left to make room for cancel. Both
    /// keep the prefab's y.
    /// </summary>
    private Vector3 _onePos;
    private Vector3 _twoPos;

    protected override void V_Init()
    {
        base.V_Init();

        // find ui label
        _uiLabel = transform.FindChild("Label").GetComponent<UILabel>();

        // set ui depth
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_Tip;

        // find and bind button [OK]
        _okButton = transform.FindChild("ok").gameObject;
        UIEventListener.Get(_okButton).onClick = onOKBtClick;

        // find and bind button [CANCEL]
        _cancelButton = transform.FindChild("cancel").gameObject;
        UIEventListener.Get(_cancelButton).onClick = onCancelBtClick;

        // Read once from the prefab's OK position, before RefreshUI moves the button, so both
        // positions share the original y.
        _onePos = new Vector3(0, _okButton.transform.localPosition.y, 0);
        _twoPos = new Vector3(-107, _okButton.transform.localPosition.y, 0);

        //default single button
        RefreshUI();
    }


    private string SetUILabel
    {
        get
        {
            return _uiLabel.text;
        }

        set
        {
            _uiLabel.text = value;
        }
    }

    /// <summary>
    /// 弹出框是否激活
    /// </summary>
    public bool isActive
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    /// <summary>
    /// 弹出框是否激活根据类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool isActiveByType(NetTipTypeE type)
    {
        // A hidden dialog reports false for every type, even though _selectType still holds the
        // last shown type.
        if (!isActive)
        {
            return false;
        }

        if (_selectType == type)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// 会提示单按钮弹出框
    /// </summary>
    public void ShowTip(string str, bool isColor = false)
    {
        string tempstr = str;
        // Wraps the text in an NGUI colour tag, which [-] closes.
        if (isColor)
        {
            tempstr = "[404040]" + str + "[-]";
        }

        ShowTipDialog(NetTipTypeE.tip, tempstr);
    }


    /// <summary>
    /// 显示单双按钮弹出框
    /// </summary>
    public void ShowTips(NetTipTypeE type, string str, bool isColor = false, bool isDouble = false)
    {
        string tempstr = str;
        if (isColor)
        {
            tempstr = "[404040]" + str + "[-]";
        }

        ShowTipDialog(type, tempstr, isDouble);
    }

    /// <summary>
    /// 显示弹出框
    /// </summary>
    /// <param name="type"></param>
    /// <param name="str"></param>
    /// <param name="isDouble"></param>
    private void ShowTipDialog(NetTipTypeE type, string str, bool isDouble = false, bool isTurntable = false)
    {
        // Each show call overwrites the previous type and text. The OK handler always acts on the
        // most recent call.
        _selectType = type;
        gameObject.SetActive(true);

        // set label text
        SetUILabel = str;

        // check is refresh ui
        if (isDouble != _isDouble)
        {
            _isDouble = isDouble;

            //刷新UI
            RefreshUI();
        }
    }

    /// <summary>
    /// 关闭弹出框
    /// </summary>
    public void CloseTipDialog()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// 双按钮刷新
    /// </summary>
    private void RefreshUI(bool isTurntable = false)
    {
        if (_isDouble)
        {
            //Set Two Button Position
            _okButton.transform.localPosition = _twoPos;
        }
        else
        {
            //Set One Button Position
            _okButton.transform.localPosition = _onePos;
        }

        // In turntable mode the cancel button keeps its visibility, gets a different sprite, and
        // continues the draw instead of quitting.
        if (isTurntable)
        {
            AtlasMaster.Instance.AssignSprite(Util.Get<UISprite>(transform, "Sprite"), "draw-btn-font-jixuchoujiang1", false);
            UIEventListener.Get(_cancelButton).onClick = OnContiuneBtClick; ;
        }
        else
        {
            _cancelButton.SetActive(_isDouble);
        }
    }

    /// <summary>
    /// OnBT ok按钮响应
    /// </summary>
    /// <param name="obj"></param>
    private void onOKBtClick(GameObject obj)
    {
        // The dialog closes before the switch, so a handler that shows a new tip can reopen it.
        CloseTipDialog();
        switch (_selectType)
        {
            case NetTipTypeE.load:
                // Shows loading and restarts the network connection with the device UDID.
                LoadingUI.Instance.ShowLoading(0);
                NetMgr.GetSingletonPtr().StartNet(MonoSingleton<netManager>.Instance.getUDID(), string.Empty, 0);
                break;

            case NetTipTypeE.login:
                SceneMgr.Instance.EnterToLoadSceneAsync();
                break;

            // middle and game share this path: global state is reset before returning to the load
            // scene.
            case NetTipTypeE.middle:
            case NetTipTypeE.game:
                Global.Instance.Reset();
                SceneMgr.Instance.EnterToLoadSceneAsync();
                break;

            case NetTipTypeE.actSceneExit:
                // Returns to the middle scene for the table the user is currently at.
                SceneMgr.Instance.EnterToMiddleSceneAsync(gameInfo.getInstance().UserGameInfo.TableId);
                break;
            case NetTipTypeE.tip:
                break;
            default :
                break;
        }
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }

    /// <summary>
    /// OnBT cancel按钮响应
    /// </summary>
    /// <param name="obj"></param>
    private void onCancelBtClick(GameObject obj)
    {
        // Cancel exits the whole application without asking.
        Application.Quit();
    }
    private void OnContiuneBtClick(GameObject obj)
    {
        TurntableUI.Instance.OnStartBtClick(obj);
    }

}
