/*
 * Runs a bag dialog for giving items from the player's "bag" list to another player, in two modes:
 * One, which gives a single item with a typed count, and More, which gives up to four items picked
 * from the grid with plus and minus buttons. ShowDlg calls RefreshInfo, which loads the list and
 * passes the remembered state to ShowObj; ShowObj switches panels and calls RefreshItem, which
 * redraws the grid through SetItemInfo and the right pane through RefreshRight. A click on a give
 * button checks the inputs and sends a mail ID query; HandleQueryMailInfo then opens the
 * confirmation, and the OK button there sends the gift. The handlers share _showObjType,
 * _selectIndex, _selectDic and _itemShow, so V_Init must run before any other call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// UI 背包界面
/// </summary>
public class BagDialogUI : UIBase
{
	#region 字段  
	
	/// <summary>
	/// Smallest number of grid cells ever drawn (three full rows); RefreshItem pads up to it, and
	/// scrolling is only enabled when the item count is above it.
	/// </summary>
	const int			ITEM_MAX = 9;							///< item的数量(应该与背包格子的数量一致 就像这里的9)

	/// <summary>
	/// Cells per grid row; used to round the cell count up to whole rows and to place each cell by
	/// column and row.
	/// </summary>
	const int			ITEM_COUNT = 3;							///< 一行个数

	private GameObject	_itemObj;								///< MianInfo界面

	private GameObject	_noneObj;								///< 提示界面

	private GameObject	_oneObj;								///< 金鱼界面送人

	private GameObject	_moreObj;								///< 道具界面送人

	private GameObject	_oneInfoObj;							///< 输入界面

	private GameObject	_giveConfirmObj;						///< 确认界面

	private GameObject	_giveMoreBtn;							///< 跳到Item界面

	private GameObject	_giveMoreTip;							///< 提示图片

	private List<ItemData>	_itemShow;							///< 预缓存背包内拥有的道具列表

	private GameObject	_scrollViewObj;							///< ScrollView物体，创建item的父类

	private UIScrollView _scrollView;							///< 滚动组件

	private GameObject	_scrollViewItem;						///< item的克隆对象

	/// <summary>
	/// Index into _itemShow for the One mode selection; it is reset to 0 when More opens or when a
	/// refreshed list is shorter than it.
	/// </summary>
	private int			_selectIndex;							///< 在选择one送人界面，记录选择道具的index

	/// <summary>
	/// Each slot is null or one picked item, and slot i is drawn by the child "Item{i}" under
	/// _moreObj; the plus and minus handlers recover i from that name, so the length must match the
	/// four children built in V_Init.
	/// </summary>
	private MoreInfo[] _selectDic = new MoreInfo[4];			///< More送人界面，记录选择道具的数组（数量为可同时赠送道具种类数量）

	/// <summary>
	/// Holds the last state given to ShowObj, except None, which returns before this is stored, so
	/// an empty bag keeps the previous mode for the next refresh.
	/// </summary>
	private ShowObjType _showObjType;							///< 记录obj状态

	/// <summary>
	/// Shared buffer for building child names; every use first sets Length to 0.
	/// </summary>
	private StringBuilder _strB;								///< 暂存string

	private UILabel		_bottomTips;							///< 提示文本

	private UILabel		_confirmDesc;							///< 确认界面的详情内容

	private UIInput		_oneInputEmail;							///< one界面用户赠送的邮件

	private UIInput		_oneInputNum;							///< one界面用户选择的赠送道具数量

	private UIInput		_moreInputEmail;						///< more界面用户赠送的邮件

	#endregion	
															///< ----------------------------------------------------------------------
	#region 事件

	private static BagDialogUI _instance = null;			///< 实例

	/// <summary>
	/// 获取实例
	/// </summary>
	public static BagDialogUI Instance
	{
		get
		{
			// The lookup is cached; if it yields null or another type, the as cast gives null and
			// the lookup is tried again on the next get.
			if(null == _instance)
			{
				_instance = UIMgr.Instance.GetPanelComponent("BagDialogUI") as BagDialogUI;
			}
			return _instance;
		}
	}

	#region init

	/// <summary>
	/// 初始化 找到组件并且分配回调(界面状态初始化 在Init中执行的内容,继承自UIBase)
	/// </summary>
	protected override void V_Init()
	{
		base.V_Init();

		// With FirstShow stored, the first ShowObj call with a non-None state takes the panel
		// setup branch and opens the One panel.
		_showObjType = ShowObjType.FirstShow;
		_strB = new StringBuilder();

		// 创建背景碰撞
		GameObject tempObj = transform.FindChild("Sprite_Collision").gameObject;
		// A click on the background collider closes the dialog the same way as the close button.
		UIEventListener.Get(tempObj).onClick = onCloseClick;

		// 创建背景关闭按钮
		tempObj = transform.FindChild("Sprite_CloseBtn").gameObject;
		UIEventListener.Get(tempObj).onClick = onCloseClick;

		// 创建底部提示文本
		_bottomTips = transform.FindChild("Sprite_BottomBg/Label").GetComponent<UILabel>();
		_bottomTips.text = CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING0);
		_bottomTips.color = Defines.UIColor.colLightBack;

		// 创建背景item
		_itemObj = transform.FindChild("Sprite_Item").gameObject;
		_itemObj.SetActive(true);

		// 创建背景item内快捷跳转到More界面按钮
		_giveMoreBtn = _itemObj.transform.FindChild("Sprite_GiveMoreBtn").gameObject;
		UIEventListener.Get(_giveMoreBtn).onClick = onGiveMoreClick;

		// 创建背景item内引导快捷跳转到More界面按钮功能的图片
		_giveMoreTip = _itemObj.transform.FindChild("Sprite_GiveMoreTipBg").gameObject;
		(_giveMoreTip.transform.FindChild("Label_Tip")).GetComponent<UILabel>().text = CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING2);

		// 创建背景item内的ScrollView
		_scrollViewObj = _itemObj.transform.FindChild("Scroll View").gameObject;
		_scrollView = _scrollViewObj.GetComponent<UIScrollView>();
		_scrollViewItem = _itemObj.transform.FindChild("Item").gameObject;
		// The template stays hidden; its clones are activated in RefreshItem.
		_scrollViewItem.SetActive(false);


		// 创建背景无物体展示界面物体
		_noneObj = transform.FindChild("Sprite_None").gameObject;
		GameObject tempObj2 = _noneObj.transform.FindChild("Label_NoMailTips").gameObject;
		tempObj2.GetComponent<UILabel>().text = CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING9);

		// 创建背景one送人物体
		_oneObj = transform.FindChild("Sprite_One").gameObject;

		// 创建背景one内的赠送按钮
		tempObj2 = _oneObj.transform.FindChild("Sprite_GiveBtn").gameObject;
		UIEventListener.Get(tempObj2).onClick = onGiveClick;


		// 创建背景More送人物体
		_moreObj = transform.FindChild("Sprite_More").gameObject;

		// 填充more内容
		GameObject tempMoreObj = _moreObj.transform.FindChild("Item0").gameObject;
		// Four slots, one for each _selectDic entry. Existing Item0..Item3 children are reused,
		// and missing ones are cloned from Item0 into two columns, e.g. index 3 gives x = 110, y =
		// 140 - 1 * 120 = 20, and index 2 gives x = -110, y = 20.
		for(int index = 0; index < 4; ++index)
		{
			_strB.Length = 0;
			_strB.Append("Item");
			_strB.Append(index.ToString());
			if(null != _moreObj.transform.FindChild(_strB.ToString()))
			{
				tempObj2 = _moreObj.transform.FindChild(_strB.ToString()).gameObject;
			}
			else
			{
				tempObj2 = GameObject.Instantiate(tempMoreObj) as GameObject;
				tempObj2.name = _strB.ToString();
				tempObj2.transform.parent = _moreObj.transform;
				tempObj2.transform.localScale = Vector3.one;
				tempObj2.transform.localPosition = new Vector3(110 * (index % 2 == 1 ? 1 : -1), 140 - (Mathf.Floor(index / 2)) * 120, 0);
			}
			tempObj2.SetActive(true);
			// Both buttons sit under the slot object, so the handlers read the slot index from the
			// parent's name.
			UIEventListener.Get(tempObj2.transform.FindChild("Sprite_SubBtn").gameObject).onClick = onSubClick;
			UIEventListener.Get(tempObj2.transform.FindChild("Sprite_AddBtn").gameObject).onClick = onAddClick;
		}

		// more内的发送
		tempObj2 = _moreObj.transform.FindChild("Sprite_GiveBtn").gameObject;
		UIEventListener.Get(tempObj2).onClick = onMoreGiveClick;

		// more内的取消
		tempObj2 = _moreObj.transform.FindChild("Sprite_CancleBtn").gameObject;
		UIEventListener.Get(tempObj2).onClick = onMoreCancleClick;

		tempObj2 = _moreObj.transform.FindChild("Input_Email").gameObject;
		(tempObj2.transform.FindChild("Label")).GetComponent<UILabel>().text = CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING7);
		_moreInputEmail = tempObj2.GetComponent<UIInput>();
		_moreInputEmail.validation = UIInput.Validation.Username;			///< 设置输入类型(用户名输入确认可以支持输入e-mail地址)
		_moreInputEmail.keyboardType = UIInput.KeyboardType.Default;


		// 创建背景OneInfo送人物体，放输入email内容
		_oneInfoObj = transform.FindChild("Sprite_OneInfo").gameObject;
		tempObj2 = _oneInfoObj.transform.FindChild("Sprite_OkBtn").gameObject;
		UIEventListener.Get(tempObj2).onClick = onOneInfoOKClick;

		// 关闭按钮
		tempObj2 = _oneInfoObj.transform.FindChild("Button_Close").gameObject;
		UIEventListener.Get(tempObj2).onClick = onOneInfoCloseClick;

		tempObj2 = _oneInfoObj.transform.FindChild("Input_Email").gameObject;
		(tempObj2.transform.FindChild("Label")).GetComponent<UILabel>().text = CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING7);
		_oneInputEmail = tempObj2.GetComponent<UIInput>();
		_oneInputEmail.validation = UIInput.Validation.Username;
		_oneInputEmail.keyboardType = UIInput.KeyboardType.Default;

		tempObj2 = _oneInfoObj.transform.FindChild("Input_Num").gameObject;
		(tempObj2.transform.FindChild("Label")).GetComponent<UILabel>().text = CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING8);
		_oneInputNum = tempObj2.GetComponent<UIInput>();


		// 创建背景确认界面内容，放确认内容
		_giveConfirmObj = transform.FindChild("Sprite_GiveConfirm").gameObject;
		tempObj2 = _giveConfirmObj.transform.FindChild("Sprite_OkBtn").gameObject;
		UIEventListener.Get(tempObj2).onClick = onConfirmOKClick;

		tempObj2 = _giveConfirmObj.transform.FindChild("Sprite_CancleBtn").gameObject;
		UIEventListener.Get(tempObj2).onClick = onConfirmCancleClick;

		tempObj2 = _giveConfirmObj.transform.FindChild("Button_Close").gameObject;
		UIEventListener.Get(tempObj2).onClick = onConfirmCancleClick;

		_confirmDesc = _giveConfirmObj.transform.FindChild("Label_Desc").GetComponent<UILabel>();
		_confirmDesc.color = Defines.UIColor.colLightBack;
		
		// The panel starts hidden until ShowDlg.
		gameObject.SetActive(false);
	}

	#endregion
															///< 开放方法
	#region API

	/// <summary>
	/// 展示界面
	/// </summary>
	public void ShowDlg()
	{
		gameObject.SetActive(true);
		// The bag list is read again on every show, so counts changed by a gift are picked up.
		RefreshInfo();
	}

	/// <summary>
	/// 检查状态，显示内容
	/// </summary>
	/// <param name="type"></param>
	private void ShowObj(ShowObjType type)
	{	
		// None shows only the empty-bag hint and hides both give panels and the jump-to-More
		// controls, then redraws the grid as empty cells.
		_noneObj.SetActive(type == ShowObjType.None);

		if(type == ShowObjType.None)
		{
			_oneObj.SetActive(false);
			_moreObj.SetActive(false);
			_giveMoreBtn.SetActive(false);
			_giveMoreTip.SetActive(false);
			RefreshItem();
			return;
		}

		// The setup branch runs for the first show and for switches to One or More; the OneInfo,
		// Confirm and Item states only toggle the overlays below and leave the current give panel
		// as it was.
		if(_showObjType == ShowObjType.FirstShow || type == ShowObjType.One || type == ShowObjType.More)
		{
			if(type == ShowObjType.More)
			{
				_bottomTips.text = CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING3);
				_oneObj.SetActive(false);
				_giveMoreBtn.SetActive(false);
				_giveMoreTip.SetActive(true);
				_moreObj.SetActive(true);
				// More starts with the first bag item as _selectIndex.
				_selectIndex = 0;
			}
			else
			{
				_bottomTips.text = CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING0);
				_oneObj.SetActive(true);
				_giveMoreBtn.SetActive(true);
				_giveMoreTip.SetActive(false);
				_moreObj.SetActive(false);
				// Entering One drops all More picks and the More email, so leaving More always
				// discards an unsent selection.
				Array.Clear(_selectDic, 0, _selectDic.Length);	// 清空数组
				_moreInputEmail.value = string.Empty;		// 清空more界面输入框email记录
			}
		}

		// Each overlay is shown only for its own state; Item hides both.
		_oneInfoObj.SetActive(type == ShowObjType.OneInfo);
		_giveConfirmObj.SetActive(type == ShowObjType.Confirm);

		_showObjType = type;	
		RefreshItem();
	}

	/// <summary>
	/// 根据从背包API(ItemDataMgr.GetItemShow(string type))传递过来的背包内容决定是否刷新
	/// </summary>
	public void RefreshInfo()
	{
		// A null or empty result switches to None; otherwise the remembered state is shown again.
		_itemShow = ItemDataMgr.Instance.GetItemShow("bag");
		if(null == _itemShow || _itemShow.Count <= 0)
		{
			ShowObj(ShowObjType.None);
		}
		else
		{
			// After a gift, the list can be shorter than the old selection, so the selection falls
			// back to the first entry.
			if(_selectIndex >= _itemShow.Count)
			{
				_selectIndex = 0;	// 选中的道具已送完，改选第一个
			}
			ShowObj(_showObjType);
		}
	}
	
	/// <summary>
	/// 刷新item右边
	/// </summary>
	private void RefreshItem()
	{ 
		// Kept as float so that the division by ITEM_COUNT below is not integer division.
		float dataCount = _itemShow.Count;					// 道具拥有的格子数
		_scrollView.enabled = (dataCount > ITEM_MAX);		
		_scrollView.ResetPosition();						// 重置ScrollView位置

		//最低等于ITEM_MAX至少能显示填充一行3个3行都等同于ITEM_MAX
		int tempNum = Mathf.Max(Mathf.CeilToInt(dataCount / ITEM_COUNT) * ITEM_COUNT, ITEM_MAX);	// 向上取整确定显示多少item	创建物体消耗

		GameObject tempObj = null;
		// Cells are named Item0, Item1 and so on from the float index; the float's ToString gives
		// the same digits as the integer for these whole values.
		for(float index = 0; index < tempNum; index++)
		{
			_strB.Length = 0;
			_strB.Append("Item");
			_strB.Append(index.ToString());
			// An existing cell is reused when its index is below the child count, which relies on
			// the cells having been added in index order.
			if(index < _scrollViewObj.transform.childCount)
			{
				tempObj = _scrollViewObj.transform.FindChild(_strB.ToString()).gameObject;
			}
			else
			{
				tempObj = GameObject.Instantiate(_scrollViewItem.gameObject) as GameObject;
				tempObj.name = _strB.ToString();
				tempObj.transform.parent = _scrollViewObj.transform;
				tempObj.transform.localScale = Vector3.one;
				// Column index % 3 minus 1 gives -1, 0 or 1, so x is -110, 0 or 110; the row is
				// floor(index / 3), so y = 150 - row * 105. Example: index 4 is at (0, 45).
				tempObj.transform.localPosition = new Vector3(110 * (index % ITEM_COUNT - 1), 150 - Mathf.Floor(index / ITEM_COUNT) * 105, 0);
				// The click handler is attached only once, when the cell is created.
				UIEventListener.Get(tempObj).onClick = onItemClick;
				tempObj.SetActive(true);
			}
			// Cells past the data count show the empty background, hide their children and lose
			// their collider, so they cannot be clicked.
			bool isData = index < dataCount; // 刷金鱼物体和空格子
			for(int subIndex = 0; subIndex < tempObj.transform.childCount; ++subIndex)
			{
				tempObj.transform.GetChild(subIndex).gameObject.SetActive(isData);
				tempObj.GetComponent<BoxCollider>().enabled = isData;
				AtlasMaster.Instance.AssignSprite(tempObj.GetComponent<UISprite>(), isData ? "bag-icon-daoju-bg1" : "bag-icon-daoju-bg2");	
			}
			if(isData)
			{
				// Only cells that hold data get an icon, a count and a marker.
				SetItemInfo((int)index);
			}
		}
		// 刷新右边
		RefreshRight();
	}

	/// <summary>
	/// 设置item物体信息，暂时是off和on的背景切换
	/// </summary>
	/// <param name="index"></param>
	private void SetItemInfo(int index)
	{
		// The selection marker depends on the open panel: in One it marks _selectIndex, in More it
		// marks any cell that some slot points at, and with neither panel open it is left
		// unchanged.
		_strB.Length = 0;
		_strB.Append("Item");
		_strB.Append(index.ToString());
		GameObject tempObj = _scrollViewObj.transform.FindChild(_strB.ToString()).gameObject;
		if(_oneObj.activeSelf)
		{
			tempObj.transform.FindChild("Sprite_Choice").gameObject.SetActive(index == _selectIndex);
		}
		else if(_moreObj.activeSelf)
		{
			bool isExist = false;
			for(int subIndex = 0; subIndex < _selectDic.Length; ++subIndex)
			{
				if(_selectDic[subIndex] != null && _selectDic[subIndex].selectIndex == index)
				{
					isExist = true;
					break;
				}
			}
			tempObj.transform.FindChild("Sprite_Choice").gameObject.SetActive(isExist);
		}

		// 创建icon
		AtlasMaster.Instance.AssignSprite(tempObj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>(), CSVLoadMgr.Instance.m_ItemCsv.GetIconName(_itemShow[index].ID));

		// 创建道具数量信息
		tempObj.transform.FindChild("Label_Num").GetComponent<UILabel>().text = _itemShow[index].Num.ToString();
	}

	/// <summary>
	/// item的index变化 只刷新右边
	/// </summary>
	private void RefreshRight()
	{
		// Only the visible panel is redrawn.
		if(_oneObj.activeSelf)
		{
			RefreshOne();
		}
		else if(_moreObj.activeSelf)
		{
			RefreshMore();
		}
	}

	/// <summary>
	/// 刷新one送人右边，刷金鱼图片和文字内容
	/// </summary>
	private void RefreshOne()
	{
		if(_itemShow.Count <= 0)
		{
			return;
		}

		// The item table is indexed by the item's ID; the shared format string receives the name,
		// the owned count and the description as its three arguments.
		ItemInfo temp = CSVLoadMgr.Instance.m_ItemCsv.m_dicItem[_itemShow[_selectIndex].ID];
		AtlasMaster.Instance.AssignSprite(_oneObj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>(), temp.m_strBigIcon);
		string s = string.Format(CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING1), temp.m_strItemName, _itemShow[_selectIndex].Num.ToString(), temp.m_strDesc);
		_oneObj.transform.FindChild("Label_Desc").GetComponent<UILabel>().text = s;
	}

	/// <summary>
	/// 刷one界面输入信息
	/// </summary>
	private void RefreshOneInfo()
	{
		// Both inputs are cleared each time the input overlay opens.
		_oneInputEmail.value = string.Empty;
		_oneInputNum.value = string.Empty;
	}

	/// <summary>
	/// 刷新more送人右边，刷对应more下的4个小图片
	/// </summary>
	private void RefreshMore()
	{
		if(_itemShow.Count <= 0)
		{
			return;
		}

		GameObject tempObj;
		// Empty slots get the placeholder sprite and a blank count; filled slots show the item's
		// icon and the count to give.
		for(int i = 0; i < _selectDic.Length; ++i)
		{
			_strB.Length = 0;
			_strB.Append("Item");
			_strB.Append(i.ToString());

			tempObj = _moreObj.transform.FindChild(_strB.ToString()).gameObject;
			if(_selectDic[i] == null)
			{
				AtlasMaster.Instance.AssignSprite(tempObj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>(), "bag-icon-daoju-bg5");
				tempObj.transform.FindChild("Sprite_NumBg/Label_Num").GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				MoreInfo mi = _selectDic[i];
				AtlasMaster.Instance.AssignSprite(tempObj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>(), CSVLoadMgr.Instance.m_ItemCsv.GetIconName(mi.id));
				tempObj.transform.FindChild("Sprite_NumBg/Label_Num").GetComponent<UILabel>().text = mi.num.ToString();
			}
		}
	}

	/// <summary>
	/// 刷新确认界面显示
	/// </summary>
	private void RefreshConfirm(int iMailID, string strNickName)
	{
		// Builds the "name*count" list for the confirmation text.
		string s = string.Empty;
		if(_oneObj.activeSelf)
		{
			s += CSVLoadMgr.Instance.m_ItemCsv.GetItemName(_itemShow[_selectIndex].ID);
			s += "*";
			s += _oneInputNum.value;
		}
		else if(_moreObj.activeSelf)
		{
			int num = 0;
			for(int index = 0; index < _selectDic.Length; ++index)
			{
				if(_selectDic[index] != null)
				{
					s += CSVLoadMgr.Instance.m_ItemCsv.GetItemName(_itemShow[_selectDic[index].selectIndex].ID);
					s += "*";
					s += _selectDic[index].num;
					num++;
				}
				// Separators go after filled slots only, chosen by how many have been added so
				// far: a line break after the first and third, spaces after the second. Example:
				// slots [A*2, null, B*1, C*3] give "A*2\nB*1         C*3\n".
				switch(_selectDic[index] == null ? 0 : num)	// 空格子不加分隔
				{
				case 1:
					s += "\n";
					break;
				case 2:
					s += "         ";
					break;
				case 3:
					s += "\n";
					break;
				default:
					break;
				}
			}
		}

		// The confirmation format receives the mail ID, the nickname and the item list.
		_confirmDesc.text = string.Format(CSVLoadMgr.Instance.m_stringCSV.GetString((int)STRING_DEF.FREE_GIVE_STRING4), iMailID.ToString(), strNickName, s);
	}

	#endregion
															///< 内部回调事件处理函数
	#region 内部回调

	/// <summary>
	/// 任意选择一个道具
	/// </summary>
	/// <param name="obj"></param>
	private void onItemClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// The bag index comes from the cell's name, e.g. "Item5" gives 5.
		int index = int.Parse(obj.name.Replace("Item", string.Empty));
		if(_oneObj.activeSelf)
		{
			// The old cell is redrawn first so its marker is removed, then the new one is marked.
			int temp = _selectIndex;
			_selectIndex = index;
			SetItemInfo(temp);
			SetItemInfo(_selectIndex);
		}
		else if(_moreObj.activeSelf)
		{
			// In More, a click toggles the item: if a slot already holds its ID, that slot is
			// cleared; otherwise it goes into the first empty slot with a count of 1. If all four
			// slots are full, the click changes nothing.
			int id = _itemShow[index].ID;	//记录选择道具的type
			int emptyIndex = -1;			//记录空数组一个位置
			for(int subIndex = 0; subIndex < _selectDic.Length; ++subIndex)
			{
				if(_selectDic[subIndex] == null && emptyIndex < 0)
				{
					emptyIndex = subIndex;
				}
				if(_selectDic[subIndex] != null && _selectDic[subIndex].id == id)
				{
					Array.Clear(_selectDic, subIndex, 1);
					emptyIndex = -1;
					break;
				}
			}
			if(emptyIndex >= 0)
			{
				_selectDic[emptyIndex] = new MoreInfo();
				_selectDic[emptyIndex].id = id;
				_selectDic[emptyIndex].num = 1;
				_selectDic[emptyIndex].selectIndex = index;
			}

			// Only this cell's marker changes; the slots are redrawn by RefreshRight.
			SetItemInfo(index);
		}

		RefreshRight();
	}


	private void onGiveMoreClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		ShowObj(ShowObjType.More);
	}

	private void onGiveClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// The overlay is opened first, then its inputs are cleared.
		ShowObj(ShowObjType.OneInfo);
		RefreshOneInfo();
	}

	private void onOneInfoOKClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// The checks run in order and stop at the first failure with a tip: an empty email, then
		// an empty or non-positive count, then a count above the owned amount.
		if(string.Equals(_oneInputEmail.value.Trim(), string.Empty) || _oneInputEmail.value.Trim().Equals(null))
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict((int)STRING_DEF.FREE_GIVE_STRING10), false);
			return;
		}
		if(string.Equals(_oneInputNum.value.Trim(), string.Empty) || int.Parse(_oneInputNum.value) <= 0)
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict((int)STRING_DEF.FREE_GIVE_STRING11), false);
			return;
		}
		if(int.Parse(_oneInputNum.value) > _itemShow[_selectIndex].Num)
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict((int)STRING_DEF.FREE_GIVE_STRING15), false);
			return;
		}
		// Returns to the One panel before the query, which closes the input overlay.
		ShowObj(ShowObjType.One);

		// The recipient must be entered as "m" followed by an integer, e.g. "m123" gives 123; any
		// other input is reported locally as EC_NoUser and no query is sent.
		string strID = _oneInputEmail.value.Substring(0, 1);
		int iMailID;
		if(!string.Equals(strID, "m") || !int.TryParse(_oneInputEmail.value.Substring(1), out iMailID))	// 将输入的用户mail字符串去掉前缀转换为数值
		{
			// 输入信息非mailid,不允许查询，提示
			Singleton<NetStateHandle>.Instance.handleException(MileZa.Net.LOCAL_ERROR_CODE.EC_NoUser);
		}
		else
		{
			// 发送查询请求查询对应的数值玩家mailID
			ItemDataMgr.Instance.SendQueryUserInfoByMailID(iMailID);
		}
	}

	private void onOneInfoCloseClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		ShowObj(ShowObjType.One);
	}

	private void onMoreGiveClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// In More, the panel stays open on failure; the checks are an empty email, then any slot
		// whose count is above the owned amount, then no slot filled at all.
		if(string.Equals(_moreInputEmail.value.Trim(), string.Empty) || _moreInputEmail.value.Trim().Equals(null))
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict((int)STRING_DEF.FREE_GIVE_STRING10), false);
			return;
		}

		bool isEmpty = true;
		for(int index = 0; index < _selectDic.Length; ++index)
		{
			if(_selectDic[index] != null)
			{
				isEmpty = false;
				if(_selectDic[index].num > _itemShow[_selectDic[index].selectIndex].Num)
				{
					TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict((int)STRING_DEF.FREE_GIVE_STRING15), false);
					return;
				}
			}
		}
		if(isEmpty)
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict((int)STRING_DEF.FREE_GIVE_STRING11), false);
			return;
		}

		string strID = _moreInputEmail.value.Substring(0, 1);
		int iMailID;
		if(!string.Equals(strID, "m") || !int.TryParse(_moreInputEmail.value.Substring(1), out iMailID))	// 将输入的用户mail字符串去掉前缀转换为数值
		{
			// 输入信息非mailid,不允许查询，提示
			Singleton<NetStateHandle>.Instance.handleException(MileZa.Net.LOCAL_ERROR_CODE.EC_NoUser);
		}
		else
		{
			// 发送查询请求查询对应的数值玩家mailID
			ItemDataMgr.Instance.SendQueryUserInfoByMailID(iMailID);
		}
	}


	private void onMoreCancleClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// Going back to One discards the More picks and email (see ShowObj).
		ShowObj(ShowObjType.One);
	}

	private void onSubClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// The slot index comes from the slot's name. The bag index is saved before the slot may be
		// cleared at a count of 0, so that the grid marker can still be redrawn.
		int index = int.Parse(obj.transform.parent.name.Replace("Item", string.Empty));
		if(_selectDic[index] == null)
		{
			return;
		}
		_selectDic[index].num--;
		int bagIndex = _selectDic[index].selectIndex;
		if(_selectDic[index].num <= 0)
		{
			Array.Clear(_selectDic, index, 1);
		}
		SetItemInfo(bagIndex);
		RefreshMore();
	}

	private void onAddClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		int index = int.Parse(obj.transform.parent.name.Replace("Item", string.Empty));
		// Adding stops at the owned count of the bag entry the slot points at.
		if(_selectDic[index] == null || _selectDic[index].num >= _itemShow[_selectDic[index].selectIndex].Num)
		{
			return;
		}
		_selectDic[index].num++;
		SetItemInfo(_selectDic[index].selectIndex);
		RefreshMore();
	}
	
	private void onConfirmOKClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// The mail ID is read from the typed text, with or without the "m" prefix. The items come
		// from _selectIndex with the typed count in One, or from every filled slot in More.
		int iMailID = 0;

		List<int> listItemID = new List<int>();
		List<int> listItemCount = new List<int>();

		string s = string.Empty;
		if(_oneObj.activeSelf)
		{
			s = _oneInputEmail.value.Substring(0, 1);
			if(!string.Equals(s, "m"))
			{
				iMailID = int.Parse(_oneInputEmail.value);
			}
			else
			{
				s = _oneInputEmail.value.Substring(1);
				iMailID = int.Parse(s);
			}
			listItemID.Add(_itemShow[_selectIndex].ID);
			listItemCount.Add(int.Parse(_oneInputNum.value));
			// Switching to One closes the confirmation overlay.
			ShowObj(ShowObjType.One);
		}
		else if (_moreObj.activeSelf)
		{
			s = _moreInputEmail.value.Substring(0, 1);
			if(!string.Equals(s, "m"))
			{
				iMailID = int.Parse(_moreInputEmail.value);
			}
			else
			{
				s = _moreInputEmail.value.Substring(1);
				iMailID = int.Parse(s);
			}
			for(int index = 0; index < _selectDic.Length; ++index)
			{
				if(_selectDic[index] != null)
				{
					listItemID.Add(_selectDic[index].id);
					listItemCount.Add(_selectDic[index].num);
				}
			}
			// This must come after the slots are collected, because switching to One clears
			// _selectDic.
			ShowObj(ShowObjType.One);
		}

		// The IDs and counts are sent as parallel arrays, in slot order for More.
		ItemDataMgr.Instance.SendFreeGive(iMailID, listItemID.ToArray(), listItemCount.ToArray());
	}

	/// <summary>
	/// Cancel uses the Item state, which hides the overlays without running the panel setup branch,
	/// so the current panel and its More picks survive.
	/// </summary>
	private void onConfirmCancleClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// 避免在one下发送前去发送more入口进入
		ShowObj(ShowObjType.Item);
	}
	
	private void onCloseClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// More is turned into One so that the next ShowDlg reopens the One panel with cleared
		// picks; other states such as OneInfo or Confirm are kept and their overlay shows again on
		// reopen.
		gameObject.SetActive(false);
		if(_showObjType == ShowObjType.More)
		{
			_showObjType = ShowObjType.One;
		}
	}
	#endregion
															///< 外部接口
	public void HandleQueryMailInfo(int iMailID, int iUserID, string strNickName)
	{
		// Opens the confirmation over whichever give panel is active, fills its text, then closes
		// the mail loading indicator.
		ShowObj(ShowObjType.Confirm);
		RefreshConfirm(iMailID, strNickName);
		LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Mail);
	}

	#endregion

	# region 其它
	//记录显示的物体状态
	private enum ShowObjType
	{ 
		FirstShow = 0,		///< 第一次
		None,				///< 无物品
		/// <summary>
		/// Used only to hide the OneInfo and Confirm overlays without resetting either give panel.
		/// </summary>
		Item,				///< 左边item界面
		One,				///< one界面
		OneInfo,			///< one界面的输入界面
		More,				///< More界面
		Confirm				///< 全部界面送人时的确认界面
	}

	#endregion
}
