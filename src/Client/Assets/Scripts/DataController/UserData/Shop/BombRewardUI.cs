/*
 * A popup that shows a reward item's icon and count, fetched from the panel manager as a lazily
 * cached instance. RefreshDlg fills the label and sprite and marks the popup ready. ShowDlg then
 * restarts two pairs of scale and alpha effect tweens, pops the panel in, and starts a
 * three-second coroutine that closes it. Closing, by a click on the collision sprite or by the
 * timer, clears the ready flag and hides the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 炸弹奖励界面
/// </summary>
public class BombRewardUI : UIBase {
		
	#region 字段

	/// <summary>
	/// Set by RefreshDlg and cleared by CloseDlg, so callers can check IsReadyShow before calling
	/// ShowDlg.
	/// </summary>
	private bool			_isReadyShow;								///< 是否准备完成

	private UILabel			_rewardLabel;								///< 数量文字

	private UISprite		_itemSprite;								///< 道具图

	private TweenScale		_scale1;									///< 放大的tween动画

	private TweenAlpha		_alpha1;									///< 透明的tween动画

	private TweenScale		_scale2;									///< 放大的tween动画

	private TweenAlpha		_alpha2;									///< 透明的tween动画

	private List<GameObject> _cloneEffect = new List<GameObject>();		///< 特效
	
	#endregion

	#region 事件
		
	private static BombRewardUI _instance = null;	///< 实例
		
	/// <summary>
	/// 获取实例
	/// </summary>
	public static BombRewardUI Instance
	{
		get
		{
			if(null == _instance)
			{
				// The lookup runs only while the cache is null. If the component is not a
				// BombRewardUI, `as` yields null and the lookup repeats on the next access.
				_instance = UIMgr.Instance.GetPanelComponent("BombRewardUI") as BombRewardUI;
			}
			return _instance;
		}
	}
		
		
	#region init
		
	/// <summary>
	/// 初始化
	/// </summary>
	protected override void V_Init() 
	{
		base.V_Init();

		_rewardLabel = transform.FindChild("Label_RewardCount").GetComponent<UILabel>();
		
		_itemSprite = transform.FindChild("Sprite_item").GetComponent<UISprite>();

		GameObject tempObj = transform.FindChild("Sprite_Collision").gameObject;
		UIEventListener.Get(tempObj).onClick = CloseDlg;

		tempObj = transform.FindChild("Effect_Obj").gameObject;
		// 动画
		_scale1 = tempObj.transform.FindChild("Sprite_Effect3_1").GetComponent<TweenScale>();
		_alpha1 = tempObj.transform.FindChild("Sprite_Effect3_1").GetComponent<TweenAlpha>();
		_scale2 = tempObj.transform.FindChild("Sprite_Effect3_2").GetComponent<TweenScale>();
		_alpha2 = tempObj.transform.FindChild("Sprite_Effect3_2").GetComponent<TweenAlpha>();

		// The second effect pair starts 0.2s after the first, staggering the two bursts.
		float delayTime = 0.2f;
		_scale2.delay = delayTime;
		_alpha2.delay = delayTime;

		// The panel stays hidden until ShowDlg activates it.
		gameObject.SetActive(false);
	}
	
	#endregion
		
		
	#region API	

	/// <summary>
	/// 是否可展示
	/// </summary>
	public bool IsReadyShow
	{
		get
		{
			return _isReadyShow;
		}
	}
		
	/// <summary>
	/// 展示ui
	/// </summary>
	public void ShowDlg()
	{
		// Rewinding each tween before enabling it makes every show replay the effects from their
		// first frame.
		_alpha1.ResetToBeginning();
		_alpha1.enabled = true;
		_scale1.ResetToBeginning();
		_scale1.enabled = true;
		_alpha2.ResetToBeginning();
		_alpha2.enabled = true;
		_scale2.ResetToBeginning();
		_scale2.enabled = true;

		gameObject.SetActive(true);
		// The panel grows from a tenth of its scale over 0.5s with an overshooting ease.
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

		// The coroutine is started by name so that CloseDlg can stop it by the same name.
		StartCoroutine("AutoCloseDlg");
	}

	/// <summary>
	/// 刷新道具和数值
	/// </summary>
	/// <param name="itemId">道具id</param>
	/// <param name="getReward">数值</param>
	public void RefreshDlg(int itemId, int getReward)
	{
		_isReadyShow = true;
		_rewardLabel.text = getReward.ToString();
		AtlasMaster.Instance.AssignSprite(_itemSprite, CSVLoadMgr.Instance.m_ItemCsv.GetIconName(itemId));
	}

	/// <summary>
	/// 自动关闭
	/// </summary>
	private IEnumerator AutoCloseDlg()
	{
		yield return new WaitForSeconds(3);
		CloseDlg(null);
	}

	/// <summary>
	/// 关闭ui
	/// </summary>
	/// <param name="obj"></param>
	private void CloseDlg(GameObject obj)
	{
		_isReadyShow = false;
		gameObject.SetActive(false);
		// Cancels a pending timer when the popup is closed by a click.
		StopCoroutine("AutoCloseDlg");
	}

	#endregion
		
	#endregion
}
