/*
 * Shows a tabbed help list of fish, weapons and props, four entries per page, in a vertically
 * scrolled panel. For the chosen tab, updateRealPanel gets the entry ids from
 * Util.FindInstructFormType and lays out pages named Template1, Template2 and so on. Shown pages
 * sit under Scroll View/Panel and spare pages are parked, inactive, under Scroll View/Create. A
 * new page is cloned from Scroll View/Template only when both groups run out. SetItemInfo fills
 * each slot with one of two layouts, and V_Init, ShowDlg and SetFishType all start on the fish
 * tab.
 */
using Defines;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class InstructDialogUI : UIBase
{
	#region 字段属性
        #region 实例化对象
        /// <summary>
        /// Cached on first access by asking UIMgr for the panel named "InstructDialogUI"; it stays
        /// null if that panel has no InstructDialogUI component.
        /// </summary>
        private static InstructDialogUI _instance = null;
        public static InstructDialogUI Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Singleton<UIMgr>.Instance.GetPanelComponent("InstructDialogUI") as InstructDialogUI;
                }
                return _instance;
            }
        }
        #endregion

        #region 变量区
        private Transform _objRealPanel;                                              // 实时面板
        private Transform _objRealTemplate;                                           // 模板原始
        private Transform _objRealCreate;                                             // 生成列表
        private UIToggle _fishToggle;                                                 // 切换鱼
        private UIToggle _weaponToggle;                                               // 切换炮
        private UIToggle _propToggle;                                                 // 切换道具
        #endregion
	#endregion

	#region UIBase
		#region 初始化
	    /// <summary>
	    /// The child paths must match the prefab; if any of the three scroll children is missing,
	    /// updateRealPanel does nothing.
	    /// </summary>
	    protected override void V_Init()
        {
            base.V_Init();

            _objRealPanel = transform.FindChild("Scroll View/Panel");                       // 实时面板
            _objRealTemplate = transform.FindChild("Scroll View/Template");                 // 模板原始
            _objRealCreate = transform.FindChild("Scroll View/Create");                     // 生成列表

            _fishToggle = transform.FindChild("Sprite_Tabs/Sprite_Fish").gameObject.GetComponent<UIToggle>();
            // NGUI raises onChange on the tab being deselected as well as the one being selected,
            // so each handler checks its own toggle value.
            EventDelegate.Add(_fishToggle.onChange, FishToggleClick);
            _weaponToggle = transform.FindChild("Sprite_Tabs/Sprite_Weapon").gameObject.GetComponent<UIToggle>();
            EventDelegate.Add(_weaponToggle.onChange, WeaponToggleClick);
            _propToggle = transform.FindChild("Sprite_Tabs/Sprite_Prop").gameObject.GetComponent<UIToggle>();
            EventDelegate.Add(_propToggle.onChange, PropToggleClick);

            GameObject temp = transform.FindChild("close").gameObject;
            // The close button and the Sprite_Collision backdrop both hide the dialog through the
            // same handler.
            UIEventListener.Get(temp).onClick = CloseButtonClick;
            temp = transform.FindChild("Sprite_Collision").gameObject;
            UIEventListener.Get(temp).onClick = CloseButtonClick;

            updateRealPanel(InstructTypeE.Fish);
        }

        public void ShowDlg()
        {
            gameObject.SetActive(true);
            // Selecting the toggle and then redrawing directly means the list is rebuilt even when
            // the fish tab was already selected.
            _fishToggle.value = true;
            updateRealPanel(InstructTypeE.Fish);
        }

        public void SetFishType()
        {
            _fishToggle.value = true;
            updateRealPanel(InstructTypeE.Fish);
        }
        #endregion

        #region 页签控制
        /// <summary>
        /// Reuses page objects across tab switches. maxCount is taken once, before any page moves,
        /// and the loop runs to the larger of pageCount and maxCount. Example: 10 entries give 3
        /// pages; with 2 pages under Panel and 2 under Create, pages 1–2 are reused in place, page
        /// 3 is pulled from Create, and at i=4 Template4 is not under Panel, so the loop stops.
        /// </summary>
        private void updateRealPanel(InstructTypeE type)
        {
            if (_objRealPanel == null || _objRealTemplate == null || _objRealCreate == null)
            {
                return;
            }

            List<int> vidList = Util.FindInstructFormType(type);
            int itemCount = vidList.Count;
            // Four entries per page, rounded up, so 10 entries give ceil(2.5) = 3 pages; an empty
            // list gives 0 pages and every shown page is parked.
            int pageCount = Mathf.CeilToInt(itemCount * 1.0f / 4);
            int maxCount = _objRealPanel.transform.childCount + _objRealCreate.transform.childCount;
            StringBuilder temp = new StringBuilder();

            // Dragging is only enabled when there is more than one page to scroll through.
            if (pageCount <= 1)
            {
                _objRealPanel.GetComponent<UIScrollView>().enabled = false;
            }
            else
            {
                _objRealPanel.GetComponent<UIScrollView>().enabled = true;
            }
            // Returns the scroll view to its start before the pages are repositioned.
            _objRealPanel.GetComponent<UIScrollView>().ResetPosition();
            
            // Pages stack downward from y = -10, and each page moves the next one down by its own
            // height.
            float posY = -10f;
            for (int i = 1; i <= Mathf.Max(pageCount, maxCount); i++)
            {
                temp.Length = 0;
                temp.Append("Template");
                temp.Append(i);

                GameObject panelObj = null;
                // Pages past the needed count are hidden and moved into Create. The loop stops at
                // the first name not found under Panel, which assumes higher-numbered pages are
                // already parked.
                if (i > pageCount)
                {
                    if (_objRealPanel.transform.FindChild(temp.ToString()))
                    {
                        panelObj = _objRealPanel.transform.FindChild(temp.ToString()).gameObject;
                        panelObj.SetActive(false);
                        panelObj.transform.parent = _objRealCreate.transform;
                    }
                    else
                    {
                        break;
                    }
                    continue;
                }

                // Panel's childCount grows as pages are moved in. So once i passes the pages
                // already shown, the page is taken from Create, and past maxCount a new one is
                // cloned.
                if (i <= _objRealPanel.transform.childCount)
                {
                    panelObj = _objRealPanel.transform.FindChild(temp.ToString()).gameObject;
                }
                else if (i <= maxCount)
                {
                    panelObj = _objRealCreate.transform.FindChild(temp.ToString()).gameObject;
                }
                else
                {
                    panelObj = Instantiate(_objRealTemplate.gameObject) as GameObject;
                }

                if (panelObj == null)
                {
                    Debug.Log("Instantiate Template error");
                    return;
                }

                panelObj.name = temp.ToString();
                // Setting parent keeps the world transform, so local scale and position are reset
                // right after to place the page in panel space.
                panelObj.transform.parent = _objRealPanel.transform;
                panelObj.transform.localScale = Vector3.one;
                panelObj.transform.localPosition = new Vector3(0, posY, 0);
                panelObj.SetActive(true);

                // A page is 185 units tall, or 237 when any of its entries uses the description
                // layout. The test below is the same one SetItemInfo uses to pick bg2.
                int pageHeight = 185;
                for (int j = 1; j < 5; j++)
                {
                    temp.Length = 0;
                    temp.Append("Item");
                    temp.Append(j);
                    string itemName = temp.ToString();
                    GameObject itemObj = panelObj.transform.FindChild(itemName).gameObject;
                    // Maps page i, slot j to a list index, for example page 2, slot 3 gives
                    // (2-1)*4+3-1 = 6.
                    int listIndex = (i - 1) * 4 + j - 1;

                    // Slots past the end of the list are hidden, so 10 entries leave only Item1
                    // and Item2 visible on page 3.
                    if (listIndex >= itemCount)
                    {
                        itemObj.SetActive(false);
                    }
                    else
                    {
                        itemObj.SetActive(true);
                        InstructCsvStruct csv = Util.FindInstructFormId(vidList[listIndex]);
                        if (csv == null)
                        {
                            continue;
                        }

                        SetItemInfo(itemObj, csv);
                        if (csv.descrition != 0 && csv.spName != "shenmiyu")
                        {
                            pageHeight = 237;
                        }
                    }
                }
                posY -= pageHeight;
            }
        }
        #endregion

        #region 设置物件信息
        /// <summary>
        /// Fills one slot: the name text and icon always, then either the bg1 layout (a short line
        /// with an optional coin icon) or the bg2 layout (a description text).
        /// </summary>
        private void SetItemInfo(GameObject item, InstructCsvStruct info)
        {
            UILabel nameLabel = item.transform.FindChild("Label_Name").GetComponent<UILabel>();         // 名字
            nameLabel.text = Util.LoadStringCsvFromDict(info.mName);

            UISprite icon = item.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();          // 图标
            Singleton<AtlasMaster>.Instance.AssignSprite(icon, info.spName, true);

            GameObject bg1 = item.transform.FindChild("Sprite_Bg1").gameObject;                         // 背景1
            GameObject bg2 = item.transform.FindChild("Sprite_Bg2").gameObject;                         // 背景2
            // bg1 is used when the entry has no description id (0) or its sprite is "shenmiyu";
            // every other entry shows its description on bg2.
            if (info.descrition == 0 || info.spName == "shenmiyu")
            {
                bg1.SetActive(true);
                bg2.SetActive(false);

                UILabel desc_Bg1 = bg1.transform.FindChild("Label_Odds").GetComponent<UILabel>();       // 获得的描述
                GameObject goldIcon = bg1.transform.FindChild("Sprite_Coin").gameObject;                // 金币的背景

                // The "shenmiyu" entry puts its description text into the odds label at size 17
                // and hides the coin. Other bg1 entries show the multiplyingPower value followed
                // by string 1552 at size 23, with the coin shown.
                if (info.spName == "shenmiyu")
                {
                    desc_Bg1.text = Util.LoadStringCsvFromDict(info.descrition);
                    desc_Bg1.fontSize = 17;
                    goldIcon.SetActive(false);
                }
                else
                {
                    StringBuilder temp = new StringBuilder();
                    temp.Append("   ");
                    temp.Append(info.multiplyingPower);
                    temp.Append(" ");
                    temp.Append(Util.LoadStringCsvFromDict(1552));
                    desc_Bg1.text = temp.ToString();
                    desc_Bg1.fontSize = 23;
                    goldIcon.SetActive(true);
                }
            }
            else
            {
                bg1.SetActive(false);
                bg2.SetActive(true);

                UILabel desc_Bg2 = bg2.transform.FindChild("Label_Desc").GetComponent<UILabel>();         // 描述
                desc_Bg2.text = Util.LoadStringCsvFromDict(info.descrition);
            }
        }
        #endregion
	#endregion

	#region 事件回调
		#region 页签事件
        private void FishToggleClick()
        {
            MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
            // Only the newly selected tab redraws the list; the deselect event only plays the
            // sound.
            if (_fishToggle.value)
            {
                updateRealPanel(InstructTypeE.Fish);
            }
        }

        private void WeaponToggleClick()
        {
            MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
            if (_weaponToggle.value)
            {
                updateRealPanel(InstructTypeE.Weapon);
            }
        }

        private void PropToggleClick()
        {
            MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
            if (_propToggle.value)
            {
                updateRealPanel(InstructTypeE.Prop);
            }
        }
		#endregion

		#region 点击关闭按钮
        /// <summary>
        /// Only hides the panel; the selected tab is reset the next time ShowDlg runs.
        /// </summary>
        private void CloseButtonClick(GameObject obj)
        {
            MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
            gameObject.SetActive(false);
        }
	    #endregion
        #endregion
}
