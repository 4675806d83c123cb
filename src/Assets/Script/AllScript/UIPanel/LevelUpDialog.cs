/*
 * Weapon upgrade dialog inside the warehouse dialog. Every handler works on one shared weapon
 * type, tempBattteryIndex, and shows that weapon's current and next stats. It also shows the cost
 * of one more level and the total cost to reach the top level, and lets the player cycle through
 * owned weapons with wrap-around arrows. Both upgrade buttons check the coin count, allow one
 * request per 1.5 s (intervalTime, counted down in Update), show a 5 s common loading overlay and
 * call SendWeaponforce. updateWeaponLevelUp closes that overlay, replays the upgrade animation and
 * redraws. Table levels are the stored Level plus the weapon's LevelOffset, and the top stored
 * level is 10 - LevelOffset.
 */
using System.Collections;
using MileZa.Net;
using UnityEngine;
using Defines;
using System.Collections.Generic;

public class LevelUpDialog : UIBase
{
	#region 字段属性
        #region 实例化引用
        /// <summary>
        /// Caches transform on first use; every child lookup in this class goes through it.
        /// </summary>
        public Transform m_cahchedTransform
        {
            get
            {
                if (mTrans == null)
                {
                    mTrans = transform;
                }
                return mTrans;
            }
        }

        /// <summary>
        /// Taken from the gameInfo singleton when the component is created; other methods here also
        /// call gameInfo.getInstance() directly.
        /// </summary>
        private gameInfo mGameInfo = gameInfo.getInstance();
        private Transform mTrans;

        private static LevelUpDialog m_Instance;
        public static LevelUpDialog Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // Found through UIMgr at the path of the level-up dialog nested inside the
                    // warehouse dialog.
                    m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("wareHouseDialogUI/dialogPanel/levelUpDialog").GetComponent<LevelUpDialog>();
                }
                return m_Instance;
            }
        }
        #endregion

        #region 控件引用
        private UILabel currentExp;
        private UILabel currentSpeed;
        private UILabel currentAuto;
        private UILabel currentLevel;
        private UILabel currentValue;
        private GameObject leftButton;
        private GameObject rightButton;

        private UILabel nextExp;
        private UILabel nextSpeed;
        private UILabel nextAuto;
        private UILabel nextValue;
        private UILabel nextCost;
        private UILabel TopCost;

        private UISprite levelUpAtt;
        private UISprite weaponName;
  
        private GameObject btn_Close;
        private UISprite icon;
        private Animator levelUpAni;

        private GameObject levelUpButton;
        private GameObject levelUpTopButton;
        private UILabel Tips;
        #endregion

        #region 定义变量
        /// <summary>
        /// Seconds left before another upgrade request is allowed; set to 1.5 when a request is
        /// sent and lowered each frame in Update.
        /// </summary>
        private float intervalTime;
        /// <summary>
        /// Weapon type shown in the dialog; used as the key into mGameInfo.WeaponInfo and the
        /// HawkResource tables by every handler.
        /// </summary>
        private byte tempBattteryIndex;
        #endregion
	#endregion

	#region 常用函数
        #region 类初始化
        protected override void V_Init()
        {
            currentExp = Util.Get<UILabel>(m_cahchedTransform, "leftPanel/itemExp/Label");
            currentSpeed = Util.Get<UILabel>(m_cahchedTransform, "leftPanel/itemSpeed/Label");
            currentAuto = Util.Get<UILabel>(m_cahchedTransform, "leftPanel/itemAuto/Label");
            currentLevel = Util.Get<UILabel>(m_cahchedTransform, "leftPanel/Sprite_level/Label");
            currentValue = Util.Get<UILabel>(m_cahchedTransform, "leftPanel/CurrentValue");
            leftButton = Util.Child(m_cahchedTransform, "leftPanel/Sprite_leftBtn");
            rightButton = Util.Child(m_cahchedTransform, "leftPanel/Sprite_rightBtn");
            // With one weapon or none there is nothing to cycle, so the arrows start hidden;
            // ShowChangeWeapon checks this again on each show.
            if (gameInfo.getInstance().WeaponInfo.Count <= 1)
            {
                leftButton.SetActive(false);
                rightButton.SetActive(false);
            }

            nextExp = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/itemExp/Label");
            nextSpeed = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/itemSpeed/Label");
            nextAuto = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/itemAuto/Label");
            nextValue = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/nextValue");
            nextCost = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/Sprite_shengjibt/Label");
            TopCost = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/Sprite_maxshengBt/Label");

            levelUpAtt = Util.Get<UISprite>(m_cahchedTransform, "levelUpTitle");
            weaponName = Util.Get<UISprite>(m_cahchedTransform, "leftPanel/Sprite_nameBg/Sprite_name");
            icon = Util.Get<UISprite>(m_cahchedTransform, "icon");
  
            btn_Close = Util.Child(m_cahchedTransform, "close");
            UIEventListener.Get(btn_Close).onClick = Hide;
            Tips = Util.Get<UILabel>(m_cahchedTransform, "Tips/Label");
            Tips.text = Util.LoadStringCsvFromDict(4723);

            // Same path that updateLevelUpDialog looks up again on each redraw.
            levelUpButton = GetLevelUpButton();
            UIEventListener.Get(levelUpButton).onClick = clickLevelUp;
            levelUpTopButton = Util.Child(m_cahchedTransform, "rightPanel/Sprite_maxshengBt");
            UIEventListener.Get(levelUpTopButton).onClick = LevelUpTop;

            UIEventListener.Get(rightButton).onClick = ShowWeaponWithRightBtn;
            UIEventListener.Get(leftButton).onClick = ShowWeaponWithLeftBtn;

            levelUpAni = Util.Child(m_cahchedTransform, "levelUpAnimation").GetComponent<Animator>();
            // The upgrade effect stays hidden until a confirmed level-up turns it on.
            levelUpAni.gameObject.SetActive(false);
        }
        #endregion

        public void Update()
        {
            // Counts down only while positive, so the value may end slightly below zero, which the
            // request checks still treat as ready.
            if (intervalTime > 0)
            {
                intervalTime -= Time.deltaTime;
            }
        }

        public GameObject GetLevelUpButton()
        {
            return Util.Child(m_cahchedTransform, "rightPanel/Sprite_shengjibt");
        }

        private void ShowChangeWeapon()
        {
            // 多于一把的武器
            if (gameInfo.getInstance().WeaponInfo.Count <= 1)
            {
                leftButton.SetActive(false);
                rightButton.SetActive(false);
            }
            else
            {
                leftButton.SetActive(true);
                rightButton.SetActive(true);
            }
        }

        /// <summary>
        /// Steps back through a snapshot of WeaponInfo.Values and wraps from the first entry to the
        /// last. With 3 weapons and the current one at index 0, it shows index 2.
        /// </summary>
        private void ShowWeaponWithLeftBtn(GameObject go)
        {
            if (gameInfo.getInstance().WeaponInfo.Count <= 1)
            {
                return;
            }
            List<weaponInfo> list = new List<weaponInfo>(gameInfo.getInstance().WeaponInfo.Values);
            int myIndex = GetIndexOfWeapon(list);
            // The new type is stored before redrawing, so later upgrade clicks act on the weapon
            // now shown.
            if (myIndex - 1 >= 0)
            {
                Singleton<AtlasMaster>.Instance.AssignSprite(Util.Get<UISprite>(m_cahchedTransform, "icon"), 
                    Singleton<HawkResource>.Instance.GetWeaponIconName(list[myIndex - 1].Type), false);
                tempBattteryIndex = list[myIndex - 1].Type;
                updateLevelUpDialog(list[myIndex - 1].Type, mGameInfo.WeaponInfo[list[myIndex - 1].Type].Level);
            }
            else
            {
                myIndex = gameInfo.getInstance().WeaponInfo.Count - 1;
                Singleton<AtlasMaster>.Instance.AssignSprite(Util.Get<UISprite>(m_cahchedTransform, "icon"), 
                    Singleton<HawkResource>.Instance.GetWeaponIconName(list[myIndex].Type), false);

                tempBattteryIndex = list[gameInfo.getInstance().WeaponInfo.Count - 1].Type;
                updateLevelUpDialog(list[gameInfo.getInstance().WeaponInfo.Count - 1].Type,
                    mGameInfo.WeaponInfo[list[gameInfo.getInstance().WeaponInfo.Count - 1].Type].Level);
            }
        }

        /// <summary>
        /// Steps forward through the same snapshot and wraps from the last entry to index 0. With 3
        /// weapons, index 2 goes to 0.
        /// </summary>
        private void ShowWeaponWithRightBtn(GameObject go)
        {
            if (gameInfo.getInstance().WeaponInfo.Count <= 1)
            {
                return;
            }
            List<weaponInfo> list = new List<weaponInfo>(gameInfo.getInstance().WeaponInfo.Values);
            int myIndex = GetIndexOfWeapon(list);
            if (myIndex + 1 < list.Count)
            {
                Singleton<AtlasMaster>.Instance.AssignSprite(Util.Get<UISprite>(m_cahchedTransform, "icon"), Singleton<HawkResource>.Instance.GetWeaponIconName(list[myIndex + 1].Type), false);
                tempBattteryIndex = list[myIndex + 1].Type;
                updateLevelUpDialog(list[myIndex + 1].Type, mGameInfo.WeaponInfo[list[myIndex + 1].Type].Level);
            }
            else
            {
                myIndex = 0;
                Singleton<AtlasMaster>.Instance.AssignSprite(Util.Get<UISprite>(m_cahchedTransform, "icon"), Singleton<HawkResource>.Instance.GetWeaponIconName(list[myIndex].Type), false);
                tempBattteryIndex = list[myIndex].Type;
                updateLevelUpDialog(list[myIndex].Type, mGameInfo.WeaponInfo[list[myIndex].Type].Level);
            }
        }

        /// <summary>
        /// Upgrades to the top level in one request. It needs coins at least equal to the full
        /// GetTopNum sum and sends -1 instead of a level number.
        /// </summary>
        private void LevelUpTop(GameObject go)
        {
            long currentGold = gameInfo.getInstance().UserSelf.CoinCount;
            long costGold = GetTopNum(tempBattteryIndex, mGameInfo.WeaponInfo[tempBattteryIndex].Level);
            if (currentGold < costGold)
            {
                // Too few coins opens the warehouse dialog's shortage popup and sends nothing.
                WareHouseDialogUI.Instance.diamondLessDialog.SetActive(true);
            }
            else
            {
                // A click within 1.5 s of the last request is ignored without feedback.
                if (intervalTime <= 0)
                {
                    intervalTime = 1.5f;
                    LoadingUI.Instance.ShowLoading(5f, LoadingTypeE.em_Type_Common);
                    NetMgr.GetSingletonPtr().SendWeaponforce(tempBattteryIndex, -1);
                    MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
                }
            }
        }

        /// <summary>
        /// Adds the cost of every level from the current one up to the cap. Example: LevelOffset 2
        /// and level 5 give a cap of 8, so j = 5, 6, 7 adds the costs at table levels 8, 9 and 10.
        /// At or above the cap the result is 0.
        /// </summary>
        public int GetTopNum(byte batteryType, byte level)
        {
            int totalCost = 0;
            WeaponInfoStruct temp = Singleton<HawkResource>.Instance.GetWeaponInfo(batteryType);
            for (int i = 10 - temp.LevelOffset, j = (int)level; j < i; j ++)
            {
                totalCost += Util.GetWeaponFocusCost(j + temp.LevelOffset + 1);
            }

            return totalCost;
        }

        /// <summary>
        /// Linear search for tempBattteryIndex among the first WeaponInfo.Count entries. It returns
        /// 0 when the type is not found, so arrow navigation then behaves as if the first weapon
        /// were shown.
        /// </summary>
        public int GetIndexOfWeapon(List<weaponInfo> weapons)
        {
            int myIndex = 0;
            for (int i = 0; i < gameInfo.getInstance().WeaponInfo.Count; i++)
            {
                if (weapons[i].Type == tempBattteryIndex)
                {
                    myIndex = i;
                    return myIndex;
                }
            }

            return myIndex;
        }

        public void clickLevelUp(GameObject go)
        {
            // Single-level upgrades are only allowed while the game state is OnGame.
            if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnGame)
            {
                return;
            }

            byte temp = mGameInfo.WeaponInfo[tempBattteryIndex].Level;
            WeaponInfoStruct weaponInfo = Singleton<HawkResource>.Instance.GetWeaponInfo(tempBattteryIndex);
            // The price of one level is the w88Cost of the next table level, stored level +
            // LevelOffset + 1. The request asks for stored level + 1.
            WeaponFocusStruct focusStruct = Singleton<HawkResource>.Instance.LoadWeaponFocus(temp + weaponInfo.LevelOffset + 1);
            if (mGameInfo.UserSelf.CoinCount < focusStruct.w88Cost)
            {
                WareHouseDialogUI.Instance.diamondLessDialog.SetActive(true);
            }
            else
            {
                if (intervalTime <= 0)
                {
                    intervalTime = 1.5f;
                    LoadingUI.Instance.ShowLoading(5f, LoadingTypeE.em_Type_Common);
                    NetMgr.GetSingletonPtr().SendWeaponforce(tempBattteryIndex, (sbyte)(temp + 1));
                    MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
                }
            }
        }

        /// <summary>
        /// Closes the common loading overlay and plays the sound even if the dialog is hidden; the
        /// animation and redraw happen only while it is active.
        /// </summary>
        public void updateWeaponLevelUp(byte weaponType, byte level)
        {
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
            MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.WeaponLevelUp);
            if (gameObject.activeSelf)
            {
                if (!levelUpAni.gameObject.activeSelf)
                {
                    levelUpAni.gameObject.SetActive(true);
                }
                // Play with normalizedTime 0 restarts the effect, and Update(0) applies it at
                // once, so the waiting coroutine reads the restarted state rather than the old
                // one.
                levelUpAni.Play("Base Layer.shengjila", 0, 0);
                levelUpAni.Update(0);
                // Stopping by name before starting leaves only one coroutine waiting to hide the
                // effect.
                StopCoroutine("waitLevelUpAnimationEnd");
                StartCoroutine("waitLevelUpAnimationEnd");
                updateLevelUpDialog(weaponType, level);
            }
        }

        /// <summary>
        /// Sets the current gun value from a fixed table indexed by stored level + LevelOffset + 1;
        /// for example, Level 2 with offset 1 selects index 4, which is 100. During the guide only
        /// the level label is set, to "1".
        /// </summary>
        public void setGunNowMax()
        {
            // 引导中
            if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGuide)
            {
                currentLevel.text = "1";
                return;
            }
        
            WeaponInfoStruct data = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType);
            int level = (int)mGameInfo.WeaponInfo[mGameInfo.CurrentBatteryType].Level + data.LevelOffset + 1;
            int[] gunValue = new int[] { 5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999 };
            mGameInfo.UserGameInfo.GunValue = gunValue[level];
            MonoSingleton<bulletManager>.Instance.CurrentGunValue = gunValue[level];
        }

        /// <summary>
        /// Looks up its control references again on every call. Current stats come from table level
        /// level + LevelOffset and next stats from one above. Example: offset 2 puts the cap at 8,
        /// so level 8 shows the Max view instead of the next stats.
        /// </summary>
        public void updateLevelUpDialog(byte batteryType, byte level)
        {
            tempBattteryIndex = batteryType;
            icon = Util.Get<UISprite>(m_cahchedTransform, "icon");
            weaponName = Util.Get<UISprite>(m_cahchedTransform, "leftPanel/Sprite_nameBg/Sprite_name");
            levelUpButton = Util.Child(m_cahchedTransform, "rightPanel/Sprite_shengjibt");
            currentValue = Util.Get<UILabel>(m_cahchedTransform, "leftPanel/CurrentValue");
            leftButton = Util.Child(m_cahchedTransform, "leftPanel/Sprite_leftBtn");
            rightButton = Util.Child(m_cahchedTransform, "leftPanel/Sprite_rightBtn");
            nextValue = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/nextValue");
            TopCost = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/Sprite_maxshengBt/Label");

            currentLevel = Util.Get<UILabel>(m_cahchedTransform, "leftPanel/Sprite_level/Label");
            currentLevel.text = level.ToString();
            WeaponInfoStruct data = Singleton<HawkResource>.Instance.GetWeaponInfo(tempBattteryIndex);
            WeaponFocusStruct focusStruct = Singleton<HawkResource>.Instance.LoadWeaponFocus(level + data.LevelOffset);
            WeaponFocusStruct nextFocusStruct = Singleton<HawkResource>.Instance.LoadWeaponFocus(level + data.LevelOffset + 1);
            int limitLevel = 10 - data.LevelOffset;
            currentValue.text = Util.LoadStringCsvFromDict(4725) + ":" + focusStruct.value;
            // Time-based stats are shown as a number followed by "s".
            currentExp.text = focusStruct.exp + "s";
            currentSpeed.text = focusStruct.accelerate + "s";
            currentAuto.text = focusStruct.auto + "s";
            icon.spriteName = Singleton<HawkResource>.Instance.GetWeaponIconName(batteryType);
            weaponName.spriteName = Singleton<HawkResource>.Instance.GetWeaponNamePic(batteryType);
            weaponName.MakePixelPerfect();
            tempBattteryIndex = batteryType;
            // Below the cap the right panel shows the next stats, the one-level price and a
            // top-level total built by the same sum as GetTopNum.
            if (level < limitLevel)
            {
                Util.Child(m_cahchedTransform, "rightPanel").SetActive(true);
                Util.Child(m_cahchedTransform, "Max").SetActive(false);
                nextValue.text = Util.LoadStringCsvFromDict(4726) + nextFocusStruct.value;
                nextExp.text = nextFocusStruct.exp + "s";
                nextSpeed.text = nextFocusStruct.accelerate + "s";
                nextAuto.text = nextFocusStruct.auto + "s";
                nextCost = Util.Get<UILabel>(m_cahchedTransform, "rightPanel/Sprite_shengjibt/Label");
                nextCost.text = nextFocusStruct.w88Cost.ToString();
                limitLevel = 10 - data.LevelOffset;      // 判断最大升级数
                int totalCost = 0;
                for (int i = (int)level; i < limitLevel; i ++)
                {
                    totalCost += Util.GetWeaponFocusCost(i + data.LevelOffset + 1);
                }

                TopCost.text = totalCost.ToString();
            }
            else
            {
                // At the cap the upgrade panel is swapped for the Max marker and the warehouse
                // scene is refreshed.
                Util.Child(m_cahchedTransform, "rightPanel").SetActive(false);
                Util.Child(m_cahchedTransform, "Max").SetActive(true);
                WareHouseDialogUI.Instance.initScene();
            }
        }

        /// <summary>
        /// Opens on the weapon currently equipped. If that type has no WeaponInfo entry, this
        /// dialog is not activated, but the warehouse dialog panel still is.
        /// </summary>
        public void showLevelUp()
        {
            ShowChangeWeapon();
            byte temp = mGameInfo.CurrentBatteryType;
            tempBattteryIndex = mGameInfo.CurrentBatteryType;
        
            if (mGameInfo.WeaponInfo.ContainsKey(temp))
            {
                byte level = mGameInfo.WeaponInfo[temp].Level;
                updateLevelUpDialog(temp, level);
                gameObject.SetActive(true);
            }
            WareHouseDialogUI.Instance.dialogPanel.SetActive(true);

            MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        }

        /// <summary>
        /// Unlike showLevelUp, this only shows the dialog and updates the arrows; it does not
        /// redraw the weapon data.
        /// </summary>
        public void Show()
        {
            SetVisible(true);
            ShowChangeWeapon();
        }

        /// <summary>
        /// Refreshes the warehouse scene before hiding, so it reflects any level changes.
        /// </summary>
        public void Hide(GameObject go)
        {
            WareHouseDialogUI.Instance.initScene();
            SetVisible(false);
        }
            

        /// <summary>
        /// Polls each frame until layer 0's current state reaches normalizedTime 1, the end of its
        /// first play-through, then hides the effect.
        /// </summary>
        private IEnumerator waitLevelUpAnimationEnd()
        {
            while (true)
            {
                if (levelUpAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }

            levelUpAni.gameObject.SetActive(false);
        }
	#endregion
}
