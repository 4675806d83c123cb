/*
 * Runs pooled pop-up animations with iTween. Coins bounce up and fly along a curve to a seat,
 * score text scales in and fades out, and prop icons grow, pause and then fly to a cannon. Each
 * public show method queues several iTween calls, and their delays chain them in time. iTween then
 * calls the private handlers by name through "onstart", "onupdate" and "oncomplete". Those
 * handlers reset the sprite, the children or the colour before despawning into "animationPool", so
 * a reused object starts clean.
 */
using UnityEngine;
using PathologicalGames;
using gameConfig;

public class flyObject : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//金币飘动效果处理
	public void showCoinTween(Vector3 destPos , float popHeight , float flySpeed , int deskIndex)
    {
        //弹出速度
        float popTime = popHeight / (gameConfig.GameData.coinPopSpeed);
        //直线距离
        float distance = Vector3.Distance(destPos , transform.position);

        // All targets come from the position read at call time, and the rise runs along world
        // forward (Z). Example: popHeight 2 and coinPopSpeed 4 give popTime 0.5. The coin rises
        // 0–0.5s, falls 0.5–1s, lifts 1–1.15s, settles 1.15–1.3s, and starts its flight at 1.35s.
        Vector3 directionY = Vector3.forward;
        //弹出过程自身缩放
        iTween.ScaleFrom(gameObject , iTween.Hash(
			"scale" , Vector3.one / 10f,
            "time", 2 * popTime,
            "easetype" , iTween.EaseType.easeInOutSine)
            );

        //弹出过程中自身向上抛起
        iTween.MoveTo(gameObject , iTween.Hash(
            "position" , transform.position + directionY * popHeight,
            "time" , popTime,
            "easetype" , iTween.EaseType.easeOutSine)
            );

        //先下降回到初始点
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", transform.position,
            "time", popTime,
            "delay" , popTime,
            "easetype", iTween.EaseType.easeInSine)
            );

        //稍微往上飘一点
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", transform.position + directionY*2.5f,
            "time", 0.15f,
			"delay" , 2 * popTime,//激活时间推迟2个降落的时间
            "easetype", iTween.EaseType.easeOutSine)
            );


        //再怎么用贝塞尔飞向目标位置，飞的过程中要有偏移，并且先后不一致
        Vector3 controlPointFirst = (transform.position + destPos) / 2;
		// Brings the coin back to its start after the small lift. It then calls popTweenEnd, which
		// switches to the scattered frame before the flight starts 0.05s later.
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", transform.position,
			"time", 0.15f,
			"delay" , 2 * popTime + 0.15f,
			"easetype", iTween.EaseType.easeInSine,
			"oncomplete" , "popTweenEnd")
                      );
		//如果是下面玩家的话X偏移在右侧方向纠正
        controlPointFirst += 0.7f * Vector3.right * (destPos.x - controlPointFirst.x);
		//注意上下桌的偏移对象方向不同
		float z_offsetValue = Mathf.Abs(destPos.z - controlPointFirst.z);
		// Example: start (0,0,0) and dest (10,0,10) give midpoint (5,0,5). X becomes 5+0.7*5=8.5.
		// With a z gap of 5, seats 0–1 push z to 8.5 and seats above 1 pull it to 1.5.
		controlPointFirst +=  0.7f * Vector3.forward * ((deskIndex>1) ? -z_offsetValue : z_offsetValue);

        // Duration uses the straight-line distance, not the curve length; for example, distance 10
        // at flySpeed 5 gives 2s. deskIndex is handed to coinTweenEnd.
        iTween.MoveTo(gameObject, iTween.Hash(
			"position", destPos,
            "time", distance / flySpeed,
            "delay", 2 * popTime + 0.35f,
            "path", new Vector3[]{transform.position , controlPointFirst , destPos},
            "easetype", iTween.EaseType.easeInSine,
            "oncomplete" , "coinTweenEnd",
            "oncompleteparams" , deskIndex)
            );
    }

	//飞行到积分框的动画
	public void showScoreTween(Vector3 destPos){
		//下桌是倒着
		
		if ((transform.position - destPos).z < 0) {
			// When the target lies at a larger z, the object turns 180° about Y so the text faces
			// that side.
			transform.eulerAngles = new Vector3 (90 , 180 , 0);
			
		}
		iTween.ScaleFrom(gameObject , iTween.Hash(
			"scale" , Vector3.one / 10f,
			"time", 0.7f,
			"easetype" , iTween.EaseType.easeInOutSine)
		                 );
		// Alpha falls from 1 to 0 over 0.7s, starting at 0.5s, through fadeUpdate. fadeEnd then
		// restores full alpha.
		iTween.ValueTo (gameObject , iTween.Hash ("from" , 1 , "to" , 0 ,"time" , 0.7f , "delay" , 0.5f , "onupdate" , "fadeUpdate" , "onupdatetarget" , gameObject,
		                                          "oncomplete" , "fadeEnd"));
	}
	
	//飞行到炮台来显示道具的动画
	public void showPropTween(Vector3 destPos , int propType ,int deskIndex, int itemNum){
		float scaleValue = 1f;
		float offsetValue = 0.28f;
		// Only the certainType_41 to _45 cases change the defaults. The icon shrinks to scale 0.2
		// and the count text moves to x 0.5.
		switch (propType) {
		case (int)PropsIndex.percent_5:
		case (int)PropsIndex.percent_25:
		case (int)PropsIndex.percent_50:
		case (int)PropsIndex.lock_target:
			break;
		case (int)PropsIndex.TurnTablePropsIndex:
			break;
		case (int)PropsIndex.certainType_41:
		case (int)PropsIndex.certainType_42:
		case (int)PropsIndex.certainType_43:
		case (int)PropsIndex.certainType_44:
		case (int)PropsIndex.certainType_45:
			scaleValue = 0.2f;
			offsetValue = 0.5f;
			break;
		default:
			break;
		}
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
        // The sprite names append the numeric type, so type 3 needs "attribute3" and "propFont3"
        // in the sprite collection.
        sprite.SetSprite("attribute" + propType);
		sprite.scale = Vector3.one * scaleValue;

		sprite = transform.FindChild("nameSprite").GetComponent<tk2dSprite>();
		sprite.SetSprite("propFont" + propType);


		tk2dTextMesh propText = transform.FindChild("propText").GetComponent<tk2dTextMesh>();
		propText.text = itemNum.ToString();
		propText.transform.localPosition = new Vector3(offsetValue,-0.43f,-0.1f);

		//动画开始时的准备动画
		iTween.ScaleBy (gameObject, iTween.Hash ("amount", Vector3.one * 2, "time", 0.5f, 
				"easetype",iTween.EaseType.easeInOutSine));
		
		//转过去之后的静止动画
		iTween.ScaleBy (gameObject, iTween.Hash ("amount", Vector3.one /2, "time", 0.5f, "delay", 2f ,"easetype",iTween.EaseType.easeInOutSine));

		//飘向炮台之前的过程
		int[] tweenParam = new int[2]{propType , deskIndex};
		// onstart fires at 2s and hides the children. propType and deskIndex reach propTweenEnd
		// packed in an int[].
		iTween.MoveTo (gameObject,iTween.Hash ("position", destPos, "time", 0.5f, "delay", 2f ,"easetype",iTween.EaseType.easeInSine , 
		                                       "onstart" , "propTweenStart" , "oncomplete" , "propTweenEnd" , "oncompleteparams" , tweenParam)
                       );

	}

	//动画开始时自身除了特效节点，其余节点需要全部隐藏
	private void propTweenStart(){
		// Every direct child is hidden, including the name sprite and the count text.
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	//道具动画结束后
	private void propTweenEnd(int[] param){
		// The children are re-enabled after despawn, so the next spawn shows them again.
		PoolManager.Pools["animationPool"].Despawn(transform);

		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(true  );
		}
		// Percentage and lock props update the cannon count. The turntable plays only for the
		// local player's seat. Types 41–45 only get the sound.
		switch (param[0]) {
		case (int)PropsIndex.percent_5:
		case (int)PropsIndex.percent_25:
		case (int)PropsIndex.percent_50:
		case (int)PropsIndex.lock_target:
			MonoSingleton<gameScene>.Instance.updatePropAmount((byte)param[0]);//炮台上剩余道具数量的变化
			break;
		case (int)PropsIndex.TurnTablePropsIndex:
			if (param[1] == gameInfo.getInstance().UserGameInfo.DeskIndex)
			{
				MonoSingleton<gameScene>.Instance.PlayTurnTableTween();
			}
				break;
		case (int)PropsIndex.certainType_41:
		case (int)PropsIndex.certainType_42:
		case (int)PropsIndex.certainType_43:
		case (int)PropsIndex.certainType_44:
		case (int)PropsIndex.certainType_45:

			break;
		default:
			break;
		}


		//播放获得物品的音效
		(soundManager.Instance).playNormalSound (soundEffectType.GetProp, 1.0f);

	}

	//金币掉落结束后的打散状态
	private void popTweenEnd(){
		// Holds the coin on "coin4" during the flight; coinTweenEnd switches it back to "coin1".
		GetComponent<tk2dSpriteAnimator>().Stop();
		GetComponent<tk2dSprite>().SetSprite("coin4");
	}


	//金币飞行结束后的回收
	private void coinTweenEnd(int deskIndex){
		//隐藏自身
		gameObject.SetActive (false);
		//增加金币动画播放完后的处理
		if (gameInfo.getInstance ().CurrentState == GameState.OnGame) {
		
			// In the OnGame state the flag is set only for the local player's seat. In any other
			// state the guide scene flag is set for every seat.
			if(deskIndex == gameInfo.getInstance ().UserGameInfo.DeskIndex)
            {
				gameInfo.getInstance ().GameScene.IsAddCoinAnimationPlay = true;
			}

		} else {
			GuideScene.Instance.IsAddCoinAnimationPlay = true;
		}
		//这里需要将具有打散效果的精灵变化为连在一起
		GetComponent<tk2dSprite>().SetSprite("coin1");
		//回收自身
		PoolManager.Pools["animationPool"].Despawn(transform);


	}

	//分数飘到积分框之后
	private void fadeEnd(){
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh> ();
		// Full alpha is restored so the next spawn starts visible.
		GetComponent<tk2dTextMesh> ().color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
		PoolManager.Pools["animationPool"].Despawn(transform);
	}

	//积分框飘动变换中值的变化，明度和透明度由0变到1，目标是0
	private void fadeUpdate(float value){
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh> ();
		GetComponent<tk2dTextMesh> ().color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b, value);
	}



}
