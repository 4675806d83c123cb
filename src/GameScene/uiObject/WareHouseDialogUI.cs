/*
 * Weapon warehouse panel. V_Init caches child objects, wires the buttons, registers the panel on
 * gameInfo and hides itself. OnEnable and Show both call initScene, which on first use clones one
 * item per configured weapon into the grid, then restyles each weapon the player owns from
 * gameInfo.WeaponInfo. clickItem switches the current battery and swaps the selected and normal
 * styling. clickPurchaseOrLevelUp opens the level-up dialog for an owned weapon or the purchase
 * dialog otherwise. Items are always looked up by the name "item" plus the weapon type, so the
 * naming in initScene must match those keys.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class WareHouseDialogUI : UIBase
{
    private static WareHouseDialogUI m_Instance;
    /// <summary>
    /// Looks the panel up from UIMgr by name on first access and caches it; the lookup repeats
    /// while the result is null.
    /// </summary>
    public static WareHouseDialogUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("wareHouseDialogUI") as WareHouseDialogUI;
            }
            return m_Instance;
        }
    }

    public UIGrid grid;

    [HideInInspector]
    public GameObject dialogPanel;

    private gameInfo mGameInfo = gameInfo.getInstance();  // 缓存下游戏数据

    private GameObject weaponItem;

    private Animator levelUpAni;
    private GameObject levelUpButton;       // 对应 purchaseOrLevelUpButton
    private GameObject levelUpClosebtn;     // 对应 cancelButton
    private GameObject levelUpTips;         // 对应 tipsContent
    private UISprite levelUpTitle;          // 对应 LabelTitle

    private byte currentLevelUpType;        // 升级武器的武器的类型
    private UISprite batteryIcon;      // 
    private UISprite batteryName;      // 
    private UILabel batteryLevel;      // 
    private UILabel levelUpCost;        // 武器升级需要花费
    private UILabel describe;        // 武器升级需要花费
    private UILabel nextLevelAttribute;   // 武器升级后的会增加的属性
    private GameObject Sprite_Collision;
    [HideInInspector]
    public GameObject purchaseDialog;      // 购买武器UI
    public byte currentPurchaseType;        // 购买的武器的类型
    private UILabel tipContent;

    [HideInInspector]
    public GameObject diamondLessDialog;      // 去充值

    private int currentBattteryIndex;   // 当前选择的炮台类型

    protected override void V_Init()
    {
        base.V_Init();
        mGameInfo.WareHouseScene = m_Instance;
        dialogPanel = Util.Child(this.transform, "dialogPanel");
        weaponItem = Util.Child(this.transform, "frame/WeaponItem");
        // The template stays hidden; initScene activates each clone it makes.
        weaponItem.SetActive(false);

        purchaseDialog = Util.Child(dialogPanel, "purchaseDialog");    // 武器购买窗口
        tipContent = Util.Get<UILabel>(purchaseDialog, "tipContent");

        diamondLessDialog = Util.Child(dialogPanel, "diamondLessDialog");    // 钻石不足窗口
        // The "not enough diamonds" text comes from string table entry 4503.
        Util.Get<UILabel>(diamondLessDialog, "UIlable").text = Util.LoadStringCsvFromDict(4503);

        Sprite_Collision = Util.Child(transform, "Sprite_Collision");

        purchaseDialog.SetActive(false);
        diamondLessDialog.SetActive(false);
        dialogPanel.SetActive(false);

        UIEventListener.Get(Util.Child(diamondLessDialog, "Button_ok")).onClick = addDiamond;
        UIEventListener.Get(Util.Child(diamondLessDialog, "Button_retrn")).onClick = clickCancel;

        // 触发Box Collision事件 由触发者和菜单有关
        UIEventListener.Get(Sprite_Collision).onClick = OnCloseBtClick;
        GameObject closeButton = Util.Child(transform, "frame/button_close");
        // Both the background collider and the close button hide the panel through OnCloseBtClick.
        UIEventListener.Get(closeButton).onClick = OnCloseBtClick;

        //层级最高
        GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.ChatDialog;           

        GameObject tipsLabel = Util.Child(transform, "frame/Tips");
        Util.Get<UILabel>(tipsLabel, "Label").text = Util.LoadStringCsvFromDict(4723);

        // The panel starts hidden; showing it later fires OnEnable, which runs initScene.
        this.gameObject.SetActive(false);

    }
    // Use this for initialization
    void OnEnable()
    {
        // Show also calls initScene, so showing through Show runs it twice; the second pass only
        // restyles, because the grid is already filled.
        initScene();
    }

    // 对外接口
    public byte GetPurchaseType()
    {
        return currentPurchaseType;
    }

    void OnDestroy()
    {
        // Clears the shared reference so gameInfo does not keep pointing at a destroyed panel.
        mGameInfo.WareHouseScene = null;
    }

    public void initScene()
    {
        // 第一次进入初始化预制件
        if (grid.transform.childCount < 1)
        {
            // The weapon count is read again on each pass through the loop.
            for (int i = 0; i < Singleton<HawkResource>.Instance.GetWeaponCount(); i++)
            {
                GameObject newItem = Instantiate(weaponItem) as GameObject;
                if (newItem == null)
                {
                    // Stopping here leaves the grid part-filled, and later calls will not retry,
                    // because the childCount check then fails.
                    return;
                }
                newItem.SetActive(true);

                //加载本地资源  初始化资源
                newItem.GetComponent<WeaponItem>().Init(i);

                // SetParent keeps the world transform by default, so the local scale is reset to
                // one afterwards.
                newItem.transform.SetParent(grid.transform);
                newItem.transform.localScale = Vector3.one;



                //1,2转换为 2,1 保持跟武器属性一致
                int itemTransformIndex = i;
                if (i == 1 || i == 2)
                {
                    // Swaps 1 and 2: clone 1 is named item2 and clone 2 is named item1, while
                    // clone 0 stays item0 and clone 3 stays item3. Init still receives the
                    // unswapped i.
                    itemTransformIndex = 3 - i;
                }
                newItem.name = "item" + itemTransformIndex;
            }
        }

        foreach (KeyValuePair<byte, weaponInfo> pair in mGameInfo.WeaponInfo)
        {
            byte key = pair.Key;
            // Each owned weapon key finds its clone by name, which relies on the renaming above.
            Transform itemTrans = Util.Child(grid.transform, "item" + key).transform;
            Util.Child(itemTrans, "buttonBg/buttonBg_texp_pic").SetActive(true);
            // 更新当前正在使用的武器
            if (pair.Value.Type == mGameInfo.CurrentBatteryType)
            {
                SelectItem(itemTrans);
            }
            else
            {
                NormalItem(itemTrans);
            }

            WeaponInfoStruct mWeapon = Singleton<HawkResource>.Instance.GetWeaponInfo(key);
            UISprite bgPic = Util.Get<UISprite>(itemTrans, "buttonBg/buttonBg_texp_pic");
            // The level cap shrinks by the weapon's offset; for example, LevelOffset 3 gives a cap
            // of 7.
            int maxLevel = 10 - mWeapon.LevelOffset;

            Singleton<AtlasMaster>.Instance.AssignSprite(Util.Get<UISprite>(itemTrans, "icon"), Singleton<HawkResource>.Instance.GetWeaponIconName(key));
            // At or above the cap the button shows the full-level sprite, otherwise the level-up
            // sprite.
            if (pair.Value.Level >= maxLevel)
            {
                Singleton<AtlasMaster>.Instance.AssignSprite(bgPic, "mine-btn-yimanji1");
            }
            else
            {
                Singleton<AtlasMaster>.Instance.AssignSprite(bgPic, "update-btn-shengji1");
            }

            // 初始化的时候已经获得否则根据是否购买改变按钮的状态
            // 判断获取的武器的信息 当前状态只可能为 已经购买和未购买两种
            Util.Child(itemTrans, "weigoumai").SetActive(false);
            // Every key here is an owned weapon, so the not-bought and price markers are hidden
            // and the value box is shown.
            Util.Child(itemTrans, "diamond").SetActive(false);
            GameObject max = Util.Child(itemTrans, "MaxValue");
            max.SetActive(true);


            WeaponInfoStruct config = Singleton<HawkResource>.Instance.GetWeaponInfo(key);
            // The focus table is indexed by level plus offset; for example, level 2 with offset 3
            // reads row 5, and the next row is 6.
            WeaponFocusStruct attInfo = Singleton<HawkResource>.Instance.LoadWeaponFocus(pair.Value.Level + config.LevelOffset);
            WeaponFocusStruct nextAttInfo = Singleton<HawkResource>.Instance.LoadWeaponFocus(pair.Value.Level + config.LevelOffset + 1);

            // The value box shows the current level's value.
            Util.Get<UILabel>(max, "Label").text = attInfo.value.ToString();
        }
    }

    /// 当状态是选取状态
    private static void SelectItem(Transform itemTrans)
    {
        // Styles an item as the battery in use: shows its highlight background, moves the name,
        // button and hook, and sets the in-use tip. Unlike NormalItem, it does not call
        // SetDimensions.
        Util.Child(itemTrans, "Sprite_bg").SetActive(true);
       // 图片设置和大小设置的前后位置是有区别的
        Singleton<AtlasMaster>.Instance.AssignSprite(itemTrans.GetComponent<UISprite>(), "mine-bg");
        Util.Child(itemTrans, "name").transform.localPosition = new Vector3(-3, 150, 0);
        Util.Child(itemTrans, "describe").transform.localPosition = new Vector3(0, -81, 0);
        UISprite hookSprite = Util.Get<UISprite>(itemTrans, "hook");
        Util.Child(itemTrans, "buttonBg").transform.localPosition = new Vector3(0, -159);
        Util.Child(itemTrans, "buttonBg").GetComponent<UISprite>().depth = 2;
        Singleton<AtlasMaster>.Instance.AssignSprite(hookSprite, "mine-tips-shiyongzhong");

        hookSprite.transform.localPosition = new Vector3(-56, 170, 0);
    }

    /// 当状态为未选取状态
    private static void NormalItem(Transform itemTrans)
    {
        // The opposite of SelectItem: hides the highlight, restores a fixed size and slightly
        // different positions, and sets the plain tip.
        Util.Child(itemTrans, "Sprite_bg").SetActive(false);
        // 图片设置和大小设置的前后位置是有区别的
        Singleton<AtlasMaster>.Instance.AssignSprite(itemTrans.GetComponent<UISprite>(), "mine-bg",false);
        // A fixed 208 by 378 size is set after the sprite is assigned, as the note above warns the
        // order matters.
        itemTrans.GetComponent<UIWidget>().SetDimensions(208, 378);
        Util.Child(itemTrans, "name").transform.localPosition = new Vector3(-2, 138, 0);
        Util.Child(itemTrans, "describe").transform.localPosition = new Vector3(0, -81, 0);
        UISprite hookSprite = Util.Get<UISprite>(itemTrans, "hook");
        Util.Child(itemTrans, "buttonBg").transform.localPosition = new Vector3(-3, -143, 0);
        Util.Child(itemTrans, "buttonBg").GetComponent<UISprite>().depth = 2;
        Singleton<AtlasMaster>.Instance.AssignSprite(hookSprite, "mine-tips-shiyong");

        hookSprite.transform.localPosition = new Vector3(-52, 151, 0);
    }


    // 关闭Box按键
    private void OnCloseBtClick(GameObject go)
    {
        SetVisible(false);
    }

    public void Show()
    {
        SetVisible(true);
        initScene();
        purchaseDialog.SetActive(false);       // 武器购买窗口
        diamondLessDialog.SetActive(false);
        dialogPanel.SetActive(false);
    }

    // 点击某个物品
    public void clickItem(GameObject go)
    {
        //当前的型号
        byte type = Convert.ToByte(go.name.Substring(4));
        // The type is parsed from the text after "item"; for example, "item2" gives 2. Because of
        // the renaming in initScene, that name equals the weapon key. Nothing switches unless the
        // weapon is owned and differs from the current one.
        if (type != mGameInfo.CurrentBatteryType && mGameInfo.WeaponInfo.ContainsKey(type))
        {
            mGameInfo.GameScene.changeBattery(type);

            //释放之前的
            Transform beforeTrans = Util.Child(grid.transform, "item" + mGameInfo.CurrentBatteryType).transform;
            // The old item is found through CurrentBatteryType, so it must be restyled before that
            // value is overwritten below.
            NormalItem(beforeTrans);

            Transform transItem = Util.Child(grid.transform, "item" + type).transform;
            SelectItem(transItem);

            // Updated last, after both items have been restyled.
            mGameInfo.CurrentBatteryType = type;
        }

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1);
    }
    //取消
    public void addDiamond(GameObject go)
    {
        // Closes any dialogs, then closes the warehouse through the game scene, then opens diamond
        // top-up.
        clickCancel();
        mGameInfo.GameScene.clickCloseWareHouse();
        mGameInfo.GameScene.clickAddDiamond();
        //表示是钻石不够 去充值
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1);
    }


    public void clickPurchaseOrLevelUp(GameObject go)        // 点击升级或购买
    {

        //得到点击的武器的类型
        byte type = Convert.ToByte(go.transform.parent.GetComponent<WeaponItem>().batteryType);
        // Both the byte key and the int index come from the WeaponItem on the clicked button's
        // parent.
        currentBattteryIndex = go.transform.parent.GetComponent<WeaponItem>().batteryType;

        // An owned weapon opens LevelUpDialog with its current level; any other weapon opens the
        // purchase dialog with its price and name.
        if (mGameInfo.WeaponInfo.ContainsKey(type))
        {
            byte currentLevel = mGameInfo.WeaponInfo[type].Level;
            LevelUpDialog.Instance.updateLevelUpDialog(type, currentLevel);

            LevelUpDialog.Instance.Show();

        }
        else
        {
            // 更新当前购买的武器类型
            currentPurchaseType = type;
            // 显示购买界面

            // 更新购买界面的描述信息 武器的名字和价格
            string msg = Util.LoadStringCsvFromDict(4502);
            // String 4502 carries the placeholders "s%" for the price and "w%" for the weapon
            // name.
            msg = msg.Replace("s%",Singleton<HawkResource>.Instance.GetWeaponPrice(type).ToString());
            msg = msg.Replace("w%",Singleton<HawkResource>.Instance.GetWeaponName(type));
            tipContent.text = msg;
            purchaseDialog.SetActive(true);
        }
        // The shared dialog panel is shown on both paths.
        dialogPanel.SetActive(true);
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1);
    }

    /// <summary>
    /// This overload takes the clicker object so it fits UIEventListener; the parameterless one
    /// below does the same for calls from code.
    /// </summary>
    public void clickCancel(GameObject go)
    {
        purchaseDialog.SetActive(false);
        diamondLessDialog.SetActive(false);
        dialogPanel.SetActive(false);
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1);
    }

    public void clickCancel()
    {
        purchaseDialog.SetActive(false);
        diamondLessDialog.SetActive(false);
        dialogPanel.SetActive(false);
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1);
    }

    /// <summary>
    /// Closes the common loading overlay and restyles the item for weaponType as owned but not in
    /// use: plain hook tip, red button, price markers hidden and value box shown.
    /// </summary>
    public void updateWeaponFocus(byte weaponType, byte level)
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        // Finds the item by the same "item" plus type naming that initScene sets up.
        Transform trans = grid.transform.FindChild("item" + weaponType);
        UISprite hookSprite = Util.Get<UISprite>(trans, "hook");
        Singleton<AtlasMaster>.Instance.AssignSprite(hookSprite, "mine-tips-shiyong");
        Util.Child(trans, "buttonBg").GetComponent<UISprite>().depth = 2;
        Singleton<AtlasMaster>.Instance.AssignSprite(Util.Get<UISprite>(trans, "buttonBg"), "super-btn-red1");
        Util.Child(trans, "buttonBg/buttonBg_texp_pic").SetActive(true);

        Util.Child(trans, "diamond").SetActive(false);
        Util.Child(trans, "weigoumai").SetActive(false);
        Util.Child(trans, "MaxValue").SetActive(true);
    }

}
