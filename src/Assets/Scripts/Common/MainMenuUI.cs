/*
 * Builds and drives the main menu: a column of feature buttons cloned from one hidden template and
 * a row of buttons that slide open and shut from a menu button. Column buttons are shown or hidden
 * by the slot index kept for each name in _showColumeDic. refreshColumeButtonPos places each
 * button from that slot index. The row menu's open and close animation is guarded by _showState,
 * so clicks during a slide are ignored, and TwEnd clears it. Escape, the Out button and
 * handleIosOrder hand work to loading, scene and network singletons.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using sg.gf.mina.Entity;

public class MainMenuUI : UIBase {
    #region 表现层变量
    GameObject _columnMenu;
    GameObject _rowMenu;
    /// <summary>
    /// Column names, actions and the entries of _showColumeDic share one order, and SetColumeButton
    /// reads this list by the enum's integer value, so the enum must match this order.
    /// </summary>
    List<string> _columeNames;
    List<UIEventListener.VoidDelegate> _columeActions;
    /// <summary>
    /// Slot index per column button name; -1 means hidden, 0 is the slot nearest _columeX, and
    /// shown buttons are kept on consecutive slots from 0.
    /// </summary>
    private Dictionary<string, int> _showColumeDic;
    List<string> _rowNames;
    List<UIEventListener.VoidDelegate> _rowActions;
    // 0：表示未行动
    // 1：收起
    // 2：展开
    int _showState;
    /// <summary>
    /// X of slot 0; each later slot sits 145 units further left, so slot 2 lands at -490.
    /// </summary>
    int _columeX = -200;
    /// <summary>
    /// Target Y of the first row button when expanded; each later button is 110 higher.
    /// </summary>
    int _rowY = 195;
    List<IosPendingOrder> localList = new List<IosPendingOrder>();
    #endregion

    #region 控制层变量
    System.Text.StringBuilder _sb = new System.Text.StringBuilder();
    #endregion

    private static MainMenuUI _Instance = null;
    /// <summary>
    /// Looks up the component under the UI root's camera on first use and adds one there if absent,
    /// so the child object must exist in the scene.
    /// </summary>
    public static MainMenuUI Instance {
        get {
            if (_Instance == null) {
                _Instance = SceneMgr.Instance.UIRoot.transform.FindChild("Camera/MainMenuUI").GetComponent<MainMenuUI>();
                if (_Instance == null) {
                    SceneMgr.Instance.UIRoot.transform.FindChild("Camera/MainMenuUI").gameObject.AddComponent<MainMenuUI>();
                    _Instance = SceneMgr.Instance.UIRoot.transform.FindChild("Camera/MainMenuUI").GetComponent<MainMenuUI>();
                }
            }
            return _Instance;
        }
    }

    #region UIBase inherited
    protected override void V_Init() {
        base.V_Init();
        _columeNames = new List<string> { "Mail", "Task", "Top", "exchange", "bank", "Bag", "Cunkuan", "Bind", "Duihuanma" };
        _showColumeDic = new Dictionary<string,int>();
        _rowNames = new List<string> { "Out", "Help", "Set", "Service" };
        _columeActions = new List<UIEventListener.VoidDelegate>{ onMailButtonClick, onTaskButtonClick, onTopButtonClick, onExchangeGoodButtonClick, onBankButtonClick, onBagButtonClick, onCunKuanButtonClick, onBindButtonClick, onRedeemCodeBtClick };
        _rowActions = new List<UIEventListener.VoidDelegate>{ onOutButtonClick, onHelpButtonClick, onSetButtonClick, onServiceButtonClick };

        GameObject prefabObj = null;

        _columnMenu = transform.FindChild("Menu_Column").gameObject;
        _rowMenu = transform.FindChild("Menu_Row").gameObject;
        _columnMenu.SetActive(true);
        _rowMenu.SetActive(false);

        prefabObj = transform.FindChild("Button_Menu").gameObject;
        UIEventListener.Get(prefabObj).onClick = onMeunButtonClick;

        // This template stays hidden and is only cloned; its parent, position and scale are copied
        // to every clone.
        prefabObj = _columnMenu.transform.FindChild("Button").gameObject;
        prefabObj.SetActive(false);

#region Set Column Button
        for (int i=0;i<_columeNames.Count;i++) {
            GameObject aNewObj = Object.Instantiate(prefabObj) as GameObject;
            aNewObj.transform.parent = prefabObj.transform.parent;
            aNewObj.transform.localPosition = prefabObj.transform.localPosition;
            aNewObj.transform.localScale = prefabObj.transform.localScale;
            // The clone's name must be "Button_" plus the column name, because
            // refreshColumeButtonPos finds buttons again by that name.
            _sb.Length = 0; _sb.Append("Button_"); _sb.Append(_columeNames[i]);
            aNewObj.name = _sb.ToString();
            // 跟红点系统进行关联、、、、、、、、
            if (aNewObj.name == "Button_Mail") {
                Singleton<RedPointMgr>.Instance.RegisterModel(emRedPointModel.em_RED_POINT_MAIL, aNewObj);
            }

            #region Set Column Button
            // Sprite names are the column name plus "-01" for normal and hover and "-02" for
            // pressed.
            _sb.Length = 0; _sb.Append(_columeNames[i]); _sb.Append("-01");
            Singleton<AtlasMaster>.Instance.AssignSprite(aNewObj.GetComponent<UISprite>(), _sb.ToString(),false);
            UIButton aButton = aNewObj.GetComponent<UIButton>();
            aButton.normalSprite = _sb.ToString();
            aButton.hoverSprite = _sb.ToString();
            _sb.Length = 0; _sb.Append(_columeNames[i]); _sb.Append("-02");
            aButton.pressedSprite = _sb.ToString();
#endregion

            UIEventListener.Get(aNewObj).onClick = _columeActions[i];
            // Every column button starts hidden at slot -1 until SetColumnButtonIndex gives it a
            // slot.
            aNewObj.SetActive(false);
            _showColumeDic.Add(_columeNames[i], -1);
        }
        refreshColumeButtonPos();
#endregion
#region Set Row Button
        for (int i=0;i<_rowNames.Count;i++) {
            _sb.Length = 0; _sb.Append("Button_"); _sb.Append(_rowNames[i]);
            // Row buttons already exist in the prefab; here they only get click handlers and tween
            // ranges.
            prefabObj = _rowMenu.transform.FindChild(_sb.ToString()).gameObject;
            UIEventListener.Get(prefabObj).onClick = _rowActions[i];
            TweenPosition aPos = prefabObj.GetComponent<TweenPosition>();
            // Each tween runs from y=60 up to its own height, for example the fourth button goes
            // to 195+330=525.
            aPos.from = new Vector3(prefabObj.transform.localPosition.x, 60);
            aPos.to = new Vector3(prefabObj.transform.localPosition.x, _rowY + 110 * i);
            // Durations grow with position, 0.05s for the first and 0.2s for the fourth, so the
            // last button's tween ends last.
            aPos.duration = 0.05f * (i+1);
        }
#endregion

        // 初始化所有按钮状态
        SetColumeButton(MainMenuColume.Top, 100);
        // Passing 100 appends to the end: with all slots at -1 the first call gets slot 0, then 1,
        // 2 and 3 in call order.
        SetColumeButton(MainMenuColume.Bank, 100);
        SetColumeButton(MainMenuColume.Mail, 100);
        SetColumeButton(MainMenuColume.Recharge, 100);
    }

    void Start()
    {
        if (!bInit)
        {
            V_Init();
        }
    }

    #region Test
    void Update() {
        // Escape acts as the Out button, except while the loading screen is up.
        if (Input.GetKeyDown(KeyCode.Escape) && !LoadingUI.Instance.IsLoading) {
            onOutButtonClick(null);
        }
    }
    #endregion
    #endregion

    #region DataInterface
    /// <summary>
    /// GetHashCode on an enum returns its underlying integer, which picks the name from
    /// _columeNames.
    /// </summary>
    public void SetColumeButton(MainMenuColume colume, int index = 100) {
        SetColumnButtonIndex(_columeNames[colume.GetHashCode()], index);
    }
    #endregion

    #region Private Func
    /// <summary>
    /// Moves, shows or hides a button: index -1 hides it, any other index inserts it there and
    /// shifts the others to close or open the gap. Unknown names and unchanged indices return at
    /// once.
    /// </summary>
    void SetColumnButtonIndex(string buttonName, int index) {
        int max = -1;
        if (!_showColumeDic.ContainsKey(buttonName) || _showColumeDic[buttonName] == index) {
            return;
        }
        // 先将已经显现按钮排序
        int oldIndex = _showColumeDic[buttonName];
        // New indices are gathered first and written afterwards, because the dictionary cannot be
        // changed while it is being enumerated.
        Dictionary<string, int> dic = new Dictionary<string,int>();
        foreach (var iter in _showColumeDic) {
            // Hiding: buttons after the old slot move one slot down to close the gap.
            if (index == -1) {
                if (iter.Value > oldIndex) {
                    dic.Add(iter.Key, iter.Value - 1);
                }
            }
            else if (oldIndex == -1) {
                if (iter.Value >= index) {
                    dic.Add(iter.Key, iter.Value + 1);
                }
            }
            else if (oldIndex > index) {
                if (iter.Value >= index && iter.Value < oldIndex) {
                    dic.Add(iter.Key, iter.Value + 1);
                }
            }
            else if (oldIndex < index) {
                if (iter.Value > oldIndex && iter.Value <= index) {
                    dic.Add(iter.Key, iter.Value - 1);
                }
            }
            // max is the highest slot before the shift, including this button's own old slot.
            if (iter.Value > max)
                max = iter.Value;
        }
        // 更换位置
        foreach (var iter in dic) {
            _showColumeDic[iter.Key] = iter.Value;
        }
        // 判断是否超界
        if (index > max) {
            if (oldIndex == -1) {
                index = max + 1;
            }
            else {
                index = max;
            }
        }
        _showColumeDic[buttonName] = index;
        
        // 刷新界面上所有按钮的位置
        refreshColumeButtonPos();
    }
    void refreshColumeButtonPos() {
        foreach (var iter in _showColumeDic) {
            _sb.Length = 0; _sb.Append("Button_"); _sb.Append(iter.Key);
            GameObject aObject = _columnMenu.transform.FindChild(_sb.ToString()).gameObject;
            // Hidden buttons are turned off but keep their last position.
            if (iter.Value < 0) {
                aObject.SetActive(false);
            }
            else {
                aObject.SetActive(true);
                aObject.transform.localPosition = new Vector3(_columeX - 145 * iter.Value, 65);
            }
        }
    }
    #endregion

    #region 事件回调
    void onMeunButtonClick(GameObject obj) {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        // A slide is already running; the click still plays its sound but is ignored until TwEnd
        // sets the state back to 0.
        if (_showState > 0) return;
        if (_rowMenu.activeSelf) {
            _showState = 1;
        }
        else {
            _showState = 2;
            // The row must be active before the expanding tweens play, or they would not be seen.
            _rowMenu.SetActive(true);
        }
        TweenPosition twPos = null;
        for (int i=0;i<_rowNames.Count;i++) {
            _sb.Length = 0; _sb.Append("Button_"); _sb.Append(_rowNames[i]);
            twPos = _rowMenu.transform.FindChild(_sb.ToString()).gameObject.GetComponent<TweenPosition>();
            // Only the last button gets the finish callback; its tween is the longest, so the
            // callback runs after all slides have ended.
            if (i >= _rowNames.Count - 1) {
                twPos.SetOnFinished(TwEnd);
            }
            if (_showState == 1) {
                twPos.PlayReverse();
            }
            else {
                twPos.PlayForward();
            }
        }
    }
    void TwEnd() {
        // The row stays active after expanding and is turned off only after collapsing.
        _rowMenu.SetActive(!(_showState == 1));
        UIButton aButton = transform.FindChild("Button_Menu").gameObject.GetComponent<UIButton>();
        if (_rowMenu.activeSelf)
        {
            // The menu button keeps its pressed look while the row is open and takes its hover
            // sprite as its normal look when the row is closed.
            aButton.normalSprite = aButton.pressedSprite;
        }
        else
        {
            aButton.normalSprite = aButton.hoverSprite;
        }
        _showState = 0;
    }
    void onMailButtonClick(GameObject obj) {
        MailUI.Instance.Show();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onTaskButtonClick(GameObject obj) {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onTopButtonClick(GameObject obj) {
        RankDialogUI.Instance.ShowDlg();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onExchangeGoodButtonClick(GameObject obj) {
        ExchangeCenterUI.Instance.Show();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onBankButtonClick(GameObject obj) {
        FortuneCenterUI.Instance.Show();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onBagButtonClick(GameObject obj) {
        BagDialogUI.Instance.ShowDlg();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onCunKuanButtonClick(GameObject obj) {
        Application.OpenURL("https://www.payportal.example/Login2/default.aspx?fund=mobile&language=vi-vn&spfid=18&token=" + Global.Instance.TOKEN);
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onBindButtonClick(GameObject obj) {
        Panel_BindNORDETIA.Instance.Show();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onRedeemCodeBtClick(GameObject obj)
    {
        Panel_RedeemCode.Instance.Show();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onOutButtonClick(GameObject obj) {
        // Shows the loading screen, resets global state, then starts the async switch to the login
        // scene with the loading object and a 5 second value.
        LoadingUI.Instance.ShowLoading(0f,LoadingTypeE.em_Type_Common);
        Global.Instance.Reset();
        SceneMgr.Instance.EnterToLoginSceneAsync(LoadingUI.Instance.gameObject,5f);
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onHelpButtonClick(GameObject obj) {
        InstructDialogUI.Instance.ShowDlg();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    void onSetButtonClick(GameObject obj) {
        SetDialogUI.Instance.ShowDlg();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }

    void onServiceButtonClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        WebViewUI.Instance.OpenUrl("https://m.support.example/ContactUs.aspx?lang=vi-vn");

    }
    #endregion

    /// <summary>
    /// Resends every locally stored pending iOS purchase (user id, receipt) to the server with a
    /// second argument of 1, and shows the loading screen with the shared timeout only if at least
    /// one was sent.
    /// </summary>
    public void handleIosOrder()
    {
        localList = LocalDataMgr.GetInstance().GetIosPendingOrders();
        if (localList.Count > 0)
        {
            foreach (var iter in localList)
            {
                MinaIosPayInfo info = new MinaIosPayInfo();
                info.uuid = iter.uid;
                info.userId = iter.userId;
                info.receipt = iter.receipt;
                MileZa.Net.NetMgr.GetSingletonPtr().SendIosPayInfo(info, 1);
            }
            LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Common);
        }
    }
}
