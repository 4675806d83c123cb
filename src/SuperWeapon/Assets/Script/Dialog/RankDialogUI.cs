/*
 * Shows a ranking dialog with a tab toggle per ranking type, and lists up to 20 entries drawn from
 * RankDataMgr's rankInfoHash. V_Init builds 20 rows named Item1 to Item20 from a hidden template,
 * and UpdateInfo later finds them again by those names. Choosing a tab calls SetTypeInfo. It fills
 * the rows at once when that type is already cached; otherwise it sends a request and shows a
 * loading overlay. The player's own rank replaces the default label text when their user id is in
 * the list.
 */
using UnityEngine;
using System.Text;
using sg.gf.mina.Entity;
using System;

public class RankDialogUI : UIBase
{
	private static RankDialogUI _instance = null;
	public static RankDialogUI Instance
	{
		get
		{
			if(_instance == null)
				_instance = Singleton<UIMgr>.Instance.GetPanelComponent("RankDialogUI") as RankDialogUI;
			return _instance;
		}
	}

	private UIToggle _coinToggle;
	private UIToggle _bombToggle;
	private UIToggle _strengthToggle;
	private GameObject _item;
	private GameObject _scrollViewObj;
	private UIScrollView _scrollView;
	private GameObject _warningObj;
	private UILabel _myRankLabel;
	private StringBuilder _strB;
	/// <summary>
	/// Number of row objects built in V_Init and walked in UpdateInfo; entries past this count are
	/// never shown.
	/// </summary>
	private int itemNum = 20;
	private string[] charatcters;
	
	protected override void V_Init()
	{
		base.V_Init();
		_strB = new StringBuilder();
		charatcters = Util.LoadStringCsvFromDict(2080).Split(',');
		_myRankLabel = transform.FindChild("Sprite_Tabs/Label_Rank").GetComponent<UILabel>();
		_coinToggle = transform.FindChild("Sprite_Tabs/Sprite_Coin").GetComponent<UIToggle>();
		EventDelegate.Add(_coinToggle.onChange,CoinToggleClick);
		_bombToggle = transform.FindChild("Sprite_Tabs/Sprite_Bomb").GetComponent<UIToggle>();
		EventDelegate.Add(_bombToggle.onChange,BombToggleClick);
		// The bomb tab is hidden, so only the coin and strength rankings can be picked.
		_bombToggle.gameObject.SetActive(false);
		_strengthToggle = transform.FindChild("Sprite_Tabs/Sprite_Strength").GetComponent<UIToggle>();
		EventDelegate.Add(_strengthToggle.onChange,StrengthToggleClick);

		GameObject closeButtonObj = transform.FindChild("Sprite_Collision").gameObject;
		UIEventListener.Get(closeButtonObj).onClick = CloseButtonClick;
		closeButtonObj = transform.FindChild("Button_Close").gameObject;
		UIEventListener.Get(closeButtonObj).onClick = CloseButtonClick;
		_warningObj = transform.FindChild("Label_Warning").gameObject;
		_warningObj.transform.GetComponent<UILabel>().text = Util.LoadStringCsvFromDict(2076);
		_scrollViewObj = transform.FindChild("Scroll View").gameObject;
		_scrollView = _scrollViewObj.transform.GetComponent<UIScrollView>();
		_scrollViewObj.SetActive(false);
		_item = _scrollViewObj.transform.FindChild("Item").gameObject;
		_item.SetActive (false);
		GameObject childObj = null;
		// Rows are fixed at 98 units apart, starting at y = 20. For example, i = 3 gives Item4 at
		// y = 3 * -98 + 20 = -274.
		for(int i =0;i<itemNum;i++)
		{
			childObj = Instantiate(_item) as GameObject;
			// UpdateInfo looks rows up by this exact name, so the two must stay in step.
			childObj.name = "Item" + (i+1);
			childObj.transform.parent = _scrollViewObj.transform;
			childObj.transform.localScale = Vector3.one;
			childObj.transform.localPosition = new Vector3(-22f,i*-98+20,0f);
			GameObject RankObj = childObj.transform.FindChild("Sprite_Rank").gameObject;
			UILabel _rankNumLabel = childObj.transform.FindChild("Label_RankNum").GetComponent<UILabel>();
			_strB.Length = 0;
			int rank = i+1;
			// The top three rows (i = 0..2) show a medal sprite named rank-01 to rank-03 and hide
			// the number label. All later rows hide the sprite and show the plain rank number.
			if(i<3)
			{
				_strB.Append("rank-0");
				_strB.Append(rank);	
				UISprite rankSprite = RankObj.GetComponent<UISprite>();
				Singleton<AtlasMaster>.Instance.AssignSprite(rankSprite,_strB.ToString());	
				
				_rankNumLabel.gameObject.SetActive(false);	
			}
			else
			{
				RankObj.SetActive(false);	
				_rankNumLabel.text = rank.ToString();
			}
		}
	}
	
	public void ShowDlg()
	{
		gameObject.SetActive(true);
		_coinToggle.value = true;
		SetTypeInfo();
	}
	
	/// <summary>
	/// Uses cached data when rankInfoHash already holds this type, so changing tabs again sends no
	/// new request.
	/// </summary>
	private void SetTypeInfo(RankTypeE type = RankTypeE.Coin)
	{
		if(Singleton<RankDataMgr>.Instance.rankInfoHash.ContainsKey(type))
		{
			UpdateInfo(type);
		}
		else
		{
			Singleton<RankDataMgr>.Instance.SendInfo(type);
			LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime,LoadingTypeE.em_Type_Rank);
		}
	}
	
	/// <summary>
	/// Needs rankInfoHash to hold an entry for type, because the indexer is used without a check.
	/// Rows are filled in list order. Rows past the list length are hidden, and an empty list shows
	/// the warning label instead of the scroll view.
	/// </summary>
	public void UpdateInfo(RankTypeE type)
	{
		// Sets the default "no rank" text first; it is replaced only if the current user is found
		// among the shown entries.
		_myRankLabel.text = Util.LoadStringCsvFromDict(2078);

		NetRankVO[] rankVO = Singleton<RankDataMgr>.Instance.rankInfoHash[type] as NetRankVO [];		
		
		if(rankVO.Length >0)
		{
			if(_warningObj.activeSelf)_warningObj.SetActive(false);
			if(!_scrollViewObj.activeSelf)_scrollViewObj.SetActive(true);
			_scrollView.ResetPosition();
			// Scrolling is turned on only when there are more than 4 entries. With 4 or fewer, the
			// list stays fixed at its reset position.
			_scrollView.enabled = rankVO.Length > 4;
			int myRank = 0;
			int i = 0;
			GameObject item;
			for(i=0;i<itemNum;i++)
			{
				_strB.Length = 0;
				_strB.Append("Item");
				_strB.Append(i+1);
				item = _scrollViewObj.transform.FindChild(_strB.ToString()).gameObject;
				if(i<rankVO.Length)
				{
					if(!item.activeSelf)item.SetActive(true);
					NetRankVO info = rankVO[i];
					UILabel nameLabel = item.transform.FindChild("Sprite_Name/Label_Name").GetComponent<UILabel>();
					nameLabel.text = info.name;

					Util.Child(item,"Sprite_ShowCoin").SetActive(false);
					UILabel _showCoinLabel = item.transform.FindChild("Sprite_ShowCoin/Label_CoinNum").GetComponent<UILabel>();
					Util.SetLabelColorByNumber(_showCoinLabel,info.num);

					UISprite reawardIconSprite = item.transform.FindChild("Sprite_RewardIcon").GetComponent<UISprite>();
					Singleton<AtlasMaster>.Instance.AssignSprite(reawardIconSprite,Singleton<RankDataMgr>.Instance.GetRewardIcon(info.itemId));								
					reawardIconSprite.gameObject.SetActive(false);
					
					_strB.Length = 0;
					_strB.Append("avatar");
					_strB.Append(info.icon);
					UISprite iconSprite = item.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
					Singleton<AtlasMaster>.Instance.AssignSprite(iconSprite,_strB.ToString());					
					
					// Takes the rank from the entry's own rank field, not from the row index.
					if(info.userId == gameInfo.getInstance().UserId)		
					{
						myRank = info.rank;
					}
				}
				else
				{
					item.SetActive(false);
				}
			}
			if(myRank>0)_myRankLabel.text = myRank.ToString();
		}
		else
		{
			_warningObj.SetActive(true);
			_scrollViewObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// A toggle raises onChange both when it turns on and when it turns off, so each handler acts
	/// only for the toggle that became active.
	/// </summary>
	private void CoinToggleClick()
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		if(_coinToggle.value)
			SetTypeInfo(RankTypeE.Coin);
	}
	
	private void BombToggleClick()
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		if(_bombToggle.value)
			SetTypeInfo(RankTypeE.Bomb);
	}
	
	private void StrengthToggleClick()
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		if(_strengthToggle.value)
			SetTypeInfo(RankTypeE.Strength);
	}
	
	private void CloseButtonClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		this.gameObject.SetActive(false);
	}
}
