/*
 * Builds a horizontally scrolling, looping carousel of scenery cards. Start clones a template
 * "scenery" object once for each entry in the scenery requirement table, naming the clones
 * scenery0, scenery1 and so on, and centres on the first. After each drag, updateWhenDragEnd reads
 * the centred card's index back from its name. It then shows either the start button or the
 * level-restriction sprite, and RefreshSceneryRequireLeve tints every card. LateUpdate moves an
 * end item to the other end so the list wraps, and enlarges cards close to the centre.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MileZa.Net;

[RequireComponent(typeof(UIGrid))]
public class sceneryLoops : MonoSingleton<sceneryLoops>
{
	UIGrid sceneryGrid;
    Vector4 posParam;

	GameObject startButton;
	GameObject particlePres;  // 粒子效果
	GameObject levelRestrict; // 场景星级解锁
	Transform[] sceneryTrans;
    List<UIWidget> itemList = new List<UIWidget>();

	// Use this for initialization
	void Start () 
	{
		Transform tPanelTransform = transform.parent.parent;
		startButton = tPanelTransform.FindChild("Panel/startButton").gameObject;
		UIEventListener.Get(startButton).onClick = new UIEventListener.VoidDelegate(onStartBtClick);
		levelRestrict = tPanelTransform.FindChild("Panel/levelRestrict").gameObject;
		particlePres = tPanelTransform.FindChild("Panel/ParticlePres").gameObject;

        UIGrid tScreeneryGrid = GetComponent<UIGrid>();
        float cellWidth = tScreeneryGrid.cellWidth;
        float cellHeight = tScreeneryGrid.cellHeight;
        // x and y hold the cell size, while z or w is 1 for a horizontal or vertical arrangement.
        // This lets LateUpdate's wrap offset move along one axis only.
        posParam = new Vector4(cellWidth, cellHeight, tScreeneryGrid.arrangement == UIGrid.Arrangement.Horizontal ? 1 : 0,
                               tScreeneryGrid.arrangement == UIGrid.Arrangement.Vertical ? 1 : 0);

		UIScrollView tScrollView = transform.parent.GetComponent<UIScrollView>();
		sceneryGrid = GetComponent<UIGrid>();

		Dictionary<int, SceneryRequireLevelStruct> _SceneryRequireLevel = Singleton<HawkResource>.Instance.LoadSceneryRequireLevel();
		GameObject _initScenery = tScrollView.transform.FindChild("scenery").gameObject;
		sceneryTrans = new Transform[_SceneryRequireLevel.Count];
		for (int i = 0; i < _SceneryRequireLevel.Count; ++i)
		{
			var _scenery = Instantiate(_initScenery) as GameObject;
			_scenery.SetActive(true);
			_scenery.name = "scenery" + i;
			_scenery.transform.parent = sceneryGrid.transform;
			_scenery.transform.localPosition = new Vector3( i * 420, 0, 0);
			_scenery.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			// The requirement table is read from key 1 upward, so card i uses entry i+1.
			Singleton<AtlasMaster>.Instance.AssignSprite(_scenery.GetComponent<UISprite>(), string.Format(_SceneryRequireLevel[i+1].icon), false);
			_scenery.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(pressSceneryItem));
			sceneryTrans[i] = _scenery.transform;
		}

		sceneryGrid.GetComponent<UICenterOnChild>().CenterOn(sceneryTrans[0]);
		RefreshSceneryRequireLeve();

        // 填充itemList
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform tItemTransform = transform.GetChild(i);
            UIWidget tWidget = tItemTransform.GetComponent<UIWidget>();
            itemList.Add(tWidget);
        }

        tScrollView.onDragFinished = new UIScrollView.OnDragFinished(updateWhenDragEnd);
	}

	public void onStartBtClick(GameObject obj)
	{
		// 弹出loading界面
		LoadingUI.Instance.ShowLoading(0f, LoadingTypeE.em_Type_Scenery);
		// 发送场景请求
		NetMgr.GetSingletonPtr().SendInDesk (gameInfo.getInstance().CurrentSceneIndex, gameInfo.getInstance().CurrentBatteryType);
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.EnterDesk, 1.0f );
		
		// 5秒后loading界面消失
		StartCoroutine(enterOverTime());
	}

	IEnumerator enterOverTime()
	{
		yield return new WaitForSeconds(5.0f);
		LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Scenery);
	}

	void updateWhenDragEnd()
	{
		sceneryGrid.GetComponent<UICenterOnChild>().Recenter();
		string sceneryName = sceneryGrid.GetComponent<UICenterOnChild>().centeredObject.name;
		// Removes the 7-character "scenery" prefix, so "scenery3" gives index 3.
		byte sceneryIndex = Convert.ToByte(sceneryName.Substring(7));
		// The check uses Level + 1, so a player at level 4 meets a requirement of 5.
		if (1 + gameInfo.getInstance().UserSelf.Level >= Singleton<HawkResource>.Instance.LoadSceneryRequireLevel()[sceneryIndex + 1].level)
		{
			if (Global.Instance.GetSceneState(sceneryIndex) == 1)
			{
				startButton.SetActive(true);
				particlePres.SetActive(true);
				levelRestrict.gameObject.SetActive(false);
				// CurrentSceneIndex changes only for a playable card, and onStartBtClick sends
				// whatever index it holds.
				gameInfo.getInstance().CurrentSceneIndex = sceneryIndex;
			}
			else
			{
				// The restriction sprite is left as it was in this branch.
				startButton.SetActive(false);
				particlePres.SetActive(false);
			}
		}
		else
		{
			startButton.SetActive(false);
			particlePres.SetActive(false);
			levelRestrict.gameObject.SetActive(true);
			Singleton<AtlasMaster>.Instance.AssignSprite(levelRestrict.GetComponent<UISprite>(), 
			         string.Format(Singleton<HawkResource>.Instance.LoadSceneryRequireLevel()[sceneryIndex + 1].levelRestrict), true);
		}
		RefreshSceneryRequireLeve();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}

	public void pressSceneryItem()
	{
		// While a card is pressed, all controls are hidden until the drag finishes and
		// updateWhenDragEnd decides again.
		startButton.SetActive(false);
		particlePres.SetActive(false);
		levelRestrict.gameObject.SetActive(false);
	}

    void LateUpdate()
    {
        if (itemList.Count > 1)
        {
            int highIndex = -1;
            int lowIndex = -1;
            int posx = 0;
            bool isFirstVisible = itemList[0].isVisible;
            bool isLastVisible = itemList[itemList.Count - 1].isVisible;
            // If both ends or neither end is visible, no item is moved this frame.
            if (isFirstVisible == isLastVisible)
                return;

            // When the first item shows, the last one is placed one cell before it, and the list
            // is rotated to keep order matching position. With a cell width of 420 and the first
            // item at x=0, the last item moves to x=-420.
            if (isFirstVisible == true)
            {
                highIndex = itemList.Count - 1;
                lowIndex = 0;
                posx = -1;  // 向右拖动
            }
            else if (isLastVisible == true)
            {
                highIndex = 0;
                lowIndex = itemList.Count - 1;
                posx = 1;   // 向左拖动
            }

            if (highIndex > -1)
            {
                UIWidget tItemTransform = itemList[highIndex];
                Vector3 tPos = new Vector3(posx * posParam.x * posParam.z, posx * posParam.y * posParam.w, 0);
                tItemTransform.cachedTransform.localPosition = itemList[lowIndex].cachedTransform.localPosition + tPos;
                itemList.RemoveAt(highIndex);
                itemList.Insert(lowIndex, tItemTransform);
            }
        }
		if (sceneryTrans != null)
		{
			for (int i = 0; i < sceneryTrans.Length; ++i)
			{
				float offsetX = sceneryTrans[i].position.x;
				// Within world x of ±1.25 the scale is 1 - 0.16*|x|: 1 at the centre, falling to
				// 0.8 at x=±1.25. That matches the 0.8 used for every card farther out.
				if (sceneryTrans[i].position.x < 1.25 && sceneryTrans[i].position.x > -1.25)
				{
					if (sceneryTrans[i].position.x < 420 && sceneryTrans[i].position.x > 0)
						sceneryTrans[i].localScale = Vector3.one * (1 - 0.16f * offsetX);
					else
						sceneryTrans[i].localScale = Vector3.one * (1 + 0.16f * offsetX);
				}
				else
					sceneryTrans[i].localScale = Vector3.one * 0.8f ;
			}
		}
	}

	private void RefreshSceneryRequireLeve()
	{
		if (sceneryTrans.Length > 0)
		{
			// Requires a centred object, since its name gives the index.
			string sceneryName = sceneryGrid.GetComponent<UICenterOnChild>().centeredObject.name;
			byte sceneryIndex = Convert.ToByte(sceneryName.Substring(7));
			for (int i = 0; i < sceneryTrans.Length; ++i)
			{
				// Cards the level blocks get colGray100. An allowed card that is centred gets
				// white, or colGray100 when its scene state is 0. Allowed cards that are not
				// centred get colGray200.
				if (1 + gameInfo.getInstance().UserSelf.Level >= Singleton<HawkResource>.Instance.LoadSceneryRequireLevel()[i+1].level )
				{
					if (sceneryIndex == i)
					{
						if (Global.Instance.GetSceneState(i) == 0)
						{
							sceneryTrans[i].GetComponent<UISprite>().color = Defines.UIColor.colGray100;
						}
						else
						{
							sceneryTrans[i].GetComponent<UISprite>().color = Color.white;
						}
					}
					else
						sceneryTrans[i].GetComponent<UISprite>().color = Defines.UIColor.colGray200;
				}
				else
					sceneryTrans[i].GetComponent<UISprite>().color = Defines.UIColor.colGray100;
			}
		}
	}

	/// <summary>
	/// Runs the drag-end evaluation again, so the buttons and tints match the current level and
	/// scene state; it also plays the button sound.
	/// </summary>
	public void UpdateSceneState()
	{
		updateWhenDragEnd();
	}
}
