/*
 * Drives a tutorial overlay as a chain of click steps: most steps are handlers on MaskGO's onClick
 * that hide or show tip objects, move objects onto another layer, and swap themselves out for the
 * next handler. When a handler removes itself and adds its successor, each tap on the mask moves
 * the guide forward by one step. Several steps run as coroutines after a fixed delay. Progress is
 * reported through CancelHightLight to GuideDataMgr.NextStep, and AddListener uses
 * GuideDataMgr.nowIndex to pick which handlers a highlighted object gets. Start must run first,
 * because every other method uses the references it looks up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class GuidePanelUI : MonoSingleton<GuidePanelUI>
{
    Camera HighLight3DCamera;
    public Camera HighLightUICamera;
    public fishObject highFish;
    public GameObject HitTips;
    public GameObject ChangFishTips;
    public GameObject KillFishTips;
    public GameObject ExiteTips;
    public Vector3 screenPoint;
    public List<GameObject> m_HightGameobject;
    public List<UISprite> m_spImgTips;
    public GameObject MaskGO;
    public GameObject batteryTip;
    public GameObject CoinTip;
    public GameObject DiamondTip;
    public GameObject LevelUpTip;
    public GameObject batteryValueTip;
    public GameObject LittleMask;
    public GameObject leftMask;
    public GameObject RightMask;
    public GameObject LockGameObject;
    public GameObject LockPropTips;
    public UILabel GunValue;
    public UIButton addGunButton;
    public GameObject battery;
    public GameObject muzzle;
    public UILabel content_text;
    public UILabel content_text_2;
    public GameObject tipsMask;
    public GameObject callbackObj_1;
    public GameObject m_groupTip1;
    public GameObject m_groupTip2;
    public bool isShowTips2 = true;
    public bool isShowOtherfish;
    public bool isContinue = true;
    public GameObject quitButton;
    public GameObject clickBack;
    int count;
    GuideScene guidescene;
    /// <summary>
    /// Finds every scene object by a path under the GuideScene object or under this panel, so
    /// renaming an object in the hierarchy makes the lookup return nothing. It then attaches the
    /// first handlers.
    /// </summary>
    void Start()
    {
        guidescene = MonoSingleton<GuideScene>.Instance;
        HighLightUICamera = Util.Get<Camera>(guidescene.transform.parent, "GuideCamera");
        batteryTip = Util.Child(guidescene.gameObject, "area0/batteryTip");
        CoinTip = Util.Child(guidescene.gameObject, "area0/batterCoinTip");
        DiamondTip = Util.Child(guidescene.gameObject, "area0/batteryDiamondTip");
        LevelUpTip = Util.Child(guidescene.gameObject, "area0/batterLevelUpTip");
        batteryValueTip = Util.Child(guidescene.gameObject, "area0/batteryValueTip");
        GunValue = Util.Get<UILabel>(guidescene.gameObject, "area0/muzzle/gunValue");
        addGunButton = Util.Get<UIButton>(guidescene.gameObject, "area0/addGun");
        battery = Util.Child(guidescene.gameObject, "area0");
        muzzle = Util.Child(guidescene.gameObject, "area0/muzzle");
        LittleMask = Util.Child(guidescene.gameObject, "area0/littleMask");
        leftMask = Util.Child(guidescene.gameObject, "area0/leftlittleMask");
        RightMask = Util.Child(guidescene.gameObject, "area0/rightlittleMask");


        m_groupTip1 = Util.Child(transform, "m_groupTip1");
        m_groupTip2 = Util.Child(transform, "m_groupTip2");
        m_groupTip2.SetActive(false);
        content_text = Util.Get<UILabel>(transform, "m_groupTip1/Label_Content");
        content_text_2 = Util.Get<UILabel>(transform, "m_groupTip2/Label_Content");
        // supportEncoding lets NGUI read markup inside the loaded text, such as colour codes.
        content_text_2.supportEncoding = true;
        content_text.text = Util.LoadStringCsvFromDict(1575);
        content_text.supportEncoding = true;
        quitButton = Util.Child(guidescene.gameObject, "Menu/buttonBar/quitButton");
        ExiteTips = Util.Child(guidescene.gameObject, "Menu/buttonBar/quitButton/quitButton/ExiteTips");
        tipsMask = Util.Child(transform, "m_groupTip2/TipsMask");
        ExiteTips.SetActive(false);
        clickBack = Util.Child(guidescene.gameObject, "waitJoin/Button/Background");
        HitTips = Util.Child(transform, "HitTips"); ;
        ChangFishTips = Util.Child(transform, "ChangFishTips");
        KillFishTips = Util.Child(transform, "KillFishTips");

        // Uses plain assignment rather than +=, so it replaces any handler HitTips already had.
        UIEventListener.Get(HitTips).onClick = OnHitfish;
        UIEventListener.Get(ChangFishTips).onClick += OnChangeFish;
        LockGameObject = Util.Child(guidescene.gameObject, "prop/attribute2");
        LockPropTips = Util.Child(guidescene.gameObject, "prop/attribute2/guide");
        MaskGO = Util.Child(transform, "Mask");
        // Assignment makes OnFirstStep the only handler on the mask, which resets the chain for a
        // new run of the guide.
        UIEventListener.Get(MaskGO).onClick = OnFirstStep;
        UIEventListener.Get(clickBack).onClick = ClickBack;
        UIEventListener.Get(tipsMask).onClick = CloseGroupTip2;
        HighLightUICamera.gameObject.SetActive(true);
        isShowTips2 = true;
        isShowOtherfish = false;
    }
    /// <summary>
    /// Closes the second tip box and also clears any pending SetLockFish handler from the mask. It
    /// then unsubscribes itself, so later taps on tipsMask do nothing unless the handler is added
    /// again.
    /// </summary>
    void CloseGroupTip2(GameObject go)
    {
        m_groupTip2.SetActive(false);
        isShowOtherfish = true;
        SubClick();
        UIEventListener.Get(tipsMask).onClick -= CloseGroupTip2;
    }
    /// <summary>
    /// First tap on the mask: swaps the intro text for the battery tip and starts the data-side
    /// guide named "Guide1".
    /// </summary>
    void OnFirstStep(GameObject go)
    {
        m_groupTip1.SetActive(false);
        batteryTip.SetActive(true);
        StartCoroutine(ShowHight(batteryTip, emGuideLayer.guide));
        Singleton<GuideDataMgr>.Instance.GuideInit("Guide1");
        UIEventListener.Get(MaskGO).onClick -= OnFirstStep;
    }
    public void OnChangeFish(GameObject go)
    {
        MonoSingleton<GuideBulletManager>.Instance.setLockFish();
        UIEventListener.Get(ChangFishTips).onClick -= OnChangeFish;
    }
    /// <summary>
    /// Lowers the mask to alpha 0.01 so the scene shows through, resumes every fish that
    /// FindCenterFish paused, and after two seconds brings the mask back with the coin and diamond
    /// step.
    /// </summary>
    public void OnHitfish(GameObject go)
    {
        MaskGO.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.01f);
        MonoSingleton<GuideBulletManager>.Instance.clickBackCollider();
        go.SetActive(false);
        foreach (var kv in MonoSingleton<fishManager>.Instance.fishTable)
        {
            kv.Value.Hm.Resume();
        }
        MonoSingleton<GuideFishControl>.Instance.isPause = true;
        StartCoroutine(ShowCoinAndDiamondTip());
    }
    /// <summary>
    /// Only the label changes to "50"; no gun value is set anywhere else here.
    /// </summary>
    public void ShowReport(GameObject go)
    {
        GunValue.text = "50";
        StartCoroutine(ShowHight(batteryValueTip, emGuideLayer.guide));
        batteryValueTip.SetActive(true);
        UIEventListener.Get(MaskGO).onClick -= ShowReport;
    }
    public void OnGuidLock(GameObject go)
    {
        batteryValueTip.SetActive(false);
        StartCoroutine(ShowHight(GunValue.transform.parent.gameObject, emGuideLayer.ngui));
        ShowProp();
        UIEventListener.Get(MaskGO).onClick -= OnGuidLock;
    }
    /// <summary>
    /// Pauses every fish and picks the one whose UI position lies nearest the origin of the
    /// coordinates that Global.GetWorldToUIPos returns. For example, positions (3,4,0) and (1,1,0)
    /// give squared lengths 25 and 2, so the second fish is chosen. Fish that share exactly the
    /// same UI position overwrite each other in the dictionary, and the last one written wins.
    /// fishTable must hold at least one fish, because the code reads index 0 of the sorted list.
    /// </summary>
    public void FindCenterFish()
    {
        Dictionary<Vector3, fishObject> uiPoint = new Dictionary<Vector3, fishObject>();
        foreach (var kv in MonoSingleton<fishManager>.Instance.fishTable)
        {
            kv.Value.Hm.Pause();
            Vector3 uiPos = Global.GetWorldToUIPos(kv.Value.gameObject);
            uiPoint[uiPos] = kv.Value;
        }
        List<Vector3> SortListbyUIPos = uiPoint.Keys.ToList();
        SortListbyUIPos.Sort((x, y) =>
        {
            if (x.sqrMagnitude > y.sqrMagnitude)
            { return 1; }
            else if (x.sqrMagnitude < y.sqrMagnitude)
            { return -1; }
            return 0;
        });
        highFish = uiPoint[SortListbyUIPos[0]];
        StartCoroutine(Singleton<GuideDataMgr>.Instance.GetFish(highFish.transform, true));
        // Puts the hit prompt on the chosen fish so that tapping it calls OnHitfish.
        HitTips.transform.position = SortListbyUIPos[0];
        HitTips.SetActive(true);
        MonoSingleton<GuideFishControl>.Instance.isPause = false;
    }
    public void FindFishClick(GameObject go)
    {
        FindCenterFish();
        batteryTip.SetActive(false);
        StartCoroutine(ShowHight(muzzle, emGuideLayer.ngui));
        UIEventListener.Get(MaskGO).onClick -= FindFishClick;
    }
    /// <summary>
    /// Waits 0.025 seconds, then moves the object and its direct children to the layer whose name
    /// matches the enum value. Grandchildren keep their old layer. The same name-to-layer lookup is
    /// used in ShowHight1 and FindUI.
    /// </summary>
    public IEnumerator ShowHight(GameObject go, emGuideLayer layerName)
    {
        yield return new WaitForSeconds(0.025f);
        go.layer = LayerMask.NameToLayer(layerName.ToString());
        foreach (Transform ts in go.transform)
        {
            ts.gameObject.layer = LayerMask.NameToLayer(layerName.ToString());
        }
    }
    /// <summary>
    /// Same as ShowHight, but waits 0.3 seconds before changing the layer.
    /// </summary>
    public IEnumerator ShowHight1(GameObject go, emGuideLayer layerName)
    {
        yield return new WaitForSeconds(0.3f);
        go.layer = LayerMask.NameToLayer(layerName.ToString());
        foreach (Transform ts in go.transform)
        {
            ts.gameObject.layer = LayerMask.NameToLayer(layerName.ToString());
        }
    }

    public void ShowHightLight(string name)
    {
        StartCoroutine(FindUI(name, emGuideLayer.guide));
    }

    /// <summary>
    /// Shared "step done" handler: it advances GuideDataMgr and unsubscribes itself from whatever
    /// object it fired on. For any object except the mask, it also moves that object back to the
    /// ngui layer.
    /// </summary>
    void CancelHightLight(GameObject go)
    {
        if (go.name != "Mask")
        {
            StartCoroutine(ShowHight(go, emGuideLayer.ngui));
        }
        Singleton<GuideDataMgr>.Instance.NextStep();
        UIEventListener.Get(go).onClick -= CancelHightLight;
    }
    /// <summary>
    /// The first search runs under the GuideScene object, but each retry searches under this
    /// panel's parent, polling every 0.1 seconds. If no object with that name ever appears, the
    /// coroutine keeps polling and never reaches AddListener.
    /// </summary>
    public IEnumerator FindUI(string uiName, emGuideLayer layerName)
    {
        yield return new WaitForSeconds(0.025f);
        GameObject go = Util.Child(guidescene.gameObject, uiName);
        while (go == null)
        {
            yield return new WaitForSeconds(0.1f);
            go = Util.Child(transform.parent, uiName);
        }
        go.layer = LayerMask.NameToLayer(layerName.ToString());
        foreach (Transform ts in go.transform)
        {
            ts.gameObject.layer = LayerMask.NameToLayer(layerName.ToString());
        }
        AddListener(go);
    }
    /// <summary>
    /// Every highlighted object gets CancelHightLight. Extra mask handlers depend on the object's
    /// name together with the current GuideDataMgr.nowIndex, so the same object can start different
    /// steps at different points in the guide.
    /// </summary>
    public void AddListener(GameObject go)
    {
        UIEventListener.Get(go).onClick += CancelHightLight;
        if (go.name == "muzzle" && Singleton<GuideDataMgr>.Instance.nowIndex == 1)
        {
            // Both handlers run on the same mask tap, in the order they were added.
            UIEventListener.Get(MaskGO).onClick += CancelHightLight;
            UIEventListener.Get(MaskGO).onClick += FindFishClick;
        }
        if (go.name == "m_groupTip1" && Singleton<GuideDataMgr>.Instance.nowIndex == 3)
        {
        }
        if (go.name == "m_groupTip1" && Singleton<GuideDataMgr>.Instance.nowIndex == 5)
        {
        }
        if (go.name == "Sprite_shengjibt")
        {
            UIEventListener.Get(go).onClick += LevelupAndClosePanel;
        }
        if (go.name == "m_groupTip1" && Singleton<GuideDataMgr>.Instance.nowIndex == 8)
        {
            UIEventListener.Get(MaskGO).onClick += CancelHightLight;
            UIEventListener.Get(MaskGO).onClick += ShowReport;
        }
        if (go.name == "muzzle" && Singleton<GuideDataMgr>.Instance.nowIndex == 9)
        {
            UIEventListener.Get(MaskGO).onClick += OnGuidLock;
            UIEventListener.Get(MaskGO).onClick += CancelHightLight;
        }

        if (go.name == "attribute2")
        {
            // Highlighting the lock prop drops any SetLockFish handler left on the mask.
            SubClick();
        }
    }
    void LevelupAndClosePanel(GameObject go)
    {
        StartCoroutine(DelayedClose());
    }

    /// <summary>
    /// After half a second, hides the level-up dialog and the warehouse dialog, then shows the
    /// level-up explanation text.
    /// </summary>
    IEnumerator DelayedClose()
    {
        yield return new WaitForSeconds(0.5f);

        Util.Child(LevelUpDialog.Instance.GetLevelUpButton(), "GuideUI").SetActive(false);

        LevelUpDialog.Instance.SetVisible(false);

        ShowLevelUp();

        WareHouseDialogUI.Instance.SetVisible(false);
    }

    /// <summary>
    /// Resets the muzzle rotation to zero before showing the coin tip. It then queues
    /// OnDiamondClick, which first runs on the next tap, because a delegate's invocation list is
    /// fixed when it is called.
    /// </summary>
    public void OnShowCoinClick(GameObject go)
    {
        CoinTip.SetActive(true);
        RightMask.SetActive(true);
        muzzle.transform.localEulerAngles = new Vector3(0, 0, 0);
        UIEventListener.Get(MaskGO).onClick -= OnShowCoinClick;
        UIEventListener.Get(MaskGO).onClick += OnDiamondClick;
    }
    /// <summary>
    /// Swaps the coin tip for the diamond tip, moves the masking from the right side to the left,
    /// and queues the final coin-and-diamond handler.
    /// </summary>
    public void OnDiamondClick(GameObject go)
    {
        CoinTip.SetActive(false);
        DiamondTip.SetActive(true);
        RightMask.SetActive(false);
        leftMask.SetActive(true);
        UIEventListener.Get(MaskGO).onClick -= OnDiamondClick;
        UIEventListener.Get(MaskGO).onClick += CancelHightLight;
        UIEventListener.Get(MaskGO).onClick += OnCoinAndDiamondClick;
    }
    public void OnShowLevelUp(GameObject go)
    {
        DiamondTip.SetActive(false);
        m_groupTip1.SetActive(true);
        RightMask.SetActive(false);
        leftMask.SetActive(false);
        UIEventListener.Get(MaskGO).onClick -= OnShowLevelUp;
    }

    /// <summary>
    /// Uses bulletManager here, not GuideBulletManager as OnChangeFish and SetLockFish do. It then
    /// makes the next mask tap call SetLockFish.
    /// </summary>
    public void OnLockFish(GameObject go)
    {
        MonoSingleton<bulletManager>.Instance.setLockFish();
        LockPropTips.SetActive(false);
        UIEventListener.Get(go).onClick -= OnLockFish;
        UIEventListener.Get(MaskGO).onClick += SetLockFish;
    }
    /// <summary>
    /// Removing a handler that is not subscribed does nothing, so this can be called whether or not
    /// SetLockFish is queued.
    /// </summary>
    public void SubClick()
    {
        UIEventListener.Get(MaskGO).onClick -= SetLockFish;
    }
    /// <summary>
    /// One-shot handler: it locks a fish through GuideBulletManager and then removes itself.
    /// </summary>
    public void SetLockFish(GameObject go)
    {
        MonoSingleton<GuideBulletManager>.Instance.setLockFish();
        UIEventListener.Get(MaskGO).onClick -= SetLockFish;
    }
    public void SetMaskOnShot()
    {
        UIEventListener.Get(MaskGO).onClick += OnChangeFish;
    }
    public void ShowAngel(int stringID)
    {
        StartCoroutine(ShowAngels(stringID));
    }
    /// <summary>
    /// After 0.25 seconds, fills and shows the second tip box and hides the lock-prop tip.
    /// isShowTips2 stays false until something else sets it back; Start sets it to true.
    /// </summary>
    IEnumerator ShowAngels(int stringID)
    {
        yield return new WaitForSeconds(0.25f);
        content_text_2.text = Util.LoadStringCsvFromDict(stringID);
        m_groupTip2.SetActive(true);
        LockPropTips.SetActive(false);
        isShowTips2 = false;
    }
    /// <summary>
    /// Makes the mask almost invisible, clears any pending lock handler, hides the kill prompt and
    /// cancels the lock. The exit text then appears 1.8 seconds later.
    /// </summary>
    public void DelayShowExit()
    {
        MaskGO.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.01f);
        StartCoroutine(ShowExit());
        SubClick();
        KillFishTips.SetActive(false);
        MonoSingleton<GuideScene>.Instance.Cancellock();
    }
    /// <summary>
    /// Brings the mask back to full opacity and shows the exit text, then waits for a mask tap to
    /// point at the quit button.
    /// </summary>
    public IEnumerator ShowExit()
    {
        yield return new WaitForSeconds(1.8f);
        MaskGO.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        content_text.text = Util.LoadStringCsvFromDict(1581);
        m_groupTip1.SetActive(true);
        MonoSingleton<GuideScene>.Instance.activeButtonBar();
        UIEventListener.Get(MaskGO).onClick += OnExit;
    }
    public void OnExit(GameObject go)
    {
        MonoSingleton<GuideScene>.Instance.Cancellock();
        m_groupTip1.SetActive(false);
        StartCoroutine(ShowHight(quitButton, emGuideLayer.guide));
        ExiteTips.SetActive(true);
        UIEventListener.Get(MaskGO).onClick -= OnExit;
    }
    /// <summary>
    /// Puts the battery back on the ngui layer and shows the level-up text. The next mask tap
    /// highlights the gun value.
    /// </summary>
    void ShowLevelUp()
    {
        content_text.text = Util.LoadStringCsvFromDict(1578);
        m_groupTip1.SetActive(true);
        leftMask.SetActive(false);
        RightMask.SetActive(false);
        StartCoroutine(ShowHight(battery, emGuideLayer.ngui));
        UIEventListener.Get(MaskGO).onClick += CloseGunValue;
    }
    /// <summary>
    /// Closes the text box and the battery tip, then moves the gun value's parent onto the guide
    /// layer.
    /// </summary>
    void CloseGunValue(GameObject go)
    {
        m_groupTip1.SetActive(false);
        batteryTip.SetActive(false);
        StartCoroutine(ShowHight(GunValue.transform.parent.gameObject, emGuideLayer.guide));
        UIEventListener.Get(MaskGO).onClick -= CloseGunValue;
    }

    /// <summary>
    /// Ends the coin and diamond step by clearing both side masks. It also adds CancelHightLight
    /// again, so the next tap advances GuideDataMgr as well as running AddGunClick.
    /// </summary>
    public void OnCoinAndDiamondClick(GameObject go)
    {
        RightMask.SetActive(false);
        leftMask.SetActive(false);
        StartCoroutine(ShowHight(battery, emGuideLayer.ngui));
        ShowAddGunTip();
        DiamondTip.SetActive(false);
        UIEventListener.Get(MaskGO).onClick -= OnCoinAndDiamondClick;
        UIEventListener.Get(MaskGO).onClick += CancelHightLight;
    }

    /// <summary>
    /// Shows the add-gun text. Moving the button to ngui here and to guide in AddGunClick sets the
    /// order in which it is highlighted.
    /// </summary>
    void ShowAddGunTip()
    {
        content_text.text = Util.LoadStringCsvFromDict(1577);
        m_groupTip1.SetActive(true);
        StartCoroutine(ShowHight(addGunButton.gameObject, emGuideLayer.ngui));
        UIEventListener.Get(MaskGO).onClick += AddGunClick;
    }
    /// <summary>
    /// Closes the text box, highlights the add-gun button and the level-up tip together, and ends
    /// this branch of the mask chain.
    /// </summary>
    public void AddGunClick(GameObject go)
    {
        m_groupTip1.SetActive(false);
        StartCoroutine(ShowHight(addGunButton.gameObject, emGuideLayer.guide));
        StartCoroutine(ShowHight(LevelUpTip, emGuideLayer.guide));
        LevelUpTip.SetActive(true);
        UIEventListener.Get(MaskGO).onClick -= AddGunClick;
    }
    /// <summary>
    /// Three handlers are added at once, so the next mask tap advances the data step, shows the
    /// coin tip and highlights the battery, all together.
    /// </summary>
    IEnumerator ShowCoinAndDiamondTip()
    {
        yield return new WaitForSeconds(2f);
        MaskGO.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        content_text.text = Util.LoadStringCsvFromDict(1576);
        m_groupTip1.SetActive(true);
        UIEventListener.Get(MaskGO).onClick += CancelHightLight;
        UIEventListener.Get(MaskGO).onClick += OnShowCoinClick;
        UIEventListener.Get(MaskGO).onClick += Tips1Click;

    }
    /// <summary>
    /// Closes the text box, moves the battery onto the guide layer and turns on the right-hand
    /// mask, then removes itself so it runs only once.
    /// </summary>
    public void Tips1Click(GameObject go)
    {
        m_groupTip1.SetActive(false);
        StartCoroutine(ShowHight(battery, emGuideLayer.guide));
        RightMask.SetActive(true);
        UIEventListener.Get(MaskGO).onClick -= Tips1Click;
    }
    /// <summary>
    /// Shows the prop explanation text. The next mask tap both reveals the lock prop and advances
    /// the guide data through CancelHightLight.
    /// </summary>
    public void ShowProp()
    {
        content_text.text = Util.LoadStringCsvFromDict(1579);
        m_groupTip1.SetActive(true);
        batteryValueTip.SetActive(false);
        UIEventListener.Get(MaskGO).onClick += PropClick;
        UIEventListener.Get(MaskGO).onClick += CancelHightLight;
    }
    /// <summary>
    /// Shows the lock-prop tip and moves both it and the prop button onto the guide layer.
    /// </summary>
    void PropClick(GameObject go)
    {
        m_groupTip1.SetActive(false);
        LockPropTips.SetActive(true);
        StartCoroutine(ShowHight(LockPropTips, emGuideLayer.guide));
        StartCoroutine(ShowHight(LockGameObject, emGuideLayer.guide));
        UIEventListener.Get(MaskGO).onClick -= PropClick;
    }

    /// <summary>
    /// Passes the back-button tap straight to GuideScene.
    /// </summary>
    public void ClickBack(GameObject go)
    {
        MonoSingleton<GuideScene>.Instance.clickBack();
    }
}
