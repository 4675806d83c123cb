/*
 * Keeps the state of one pooled fish: its id, odds, type, movement controller, group and the
 * bullets locked onto it. init fills that state and picks the death sounds for the type. Each
 * frame LateUpdate tilts the fish from its heading and shows the lock frame while any of the four
 * lock slots holds its id. dieFromEnd removes the fish from the fish table and despawns it after
 * one frame. dieFromHit waits for the death animation before despawning, and OnDespawned then
 * resets movement, collider, scale and hit state so the object can be spawned again.
 */
using UnityEngine;
using gameConfig;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;

public class fishObject : MonoBehaviour{

	[HideInInspector]
	public      AudioClip fishDeadSound;			//鱼死亡音效
	[HideInInspector]
	public      AudioClip similarDeadSound;         //鱼与同类型被杀的音效
	[HideInInspector]
	public      AudioClip chainDeadSound;			//链鱼死亡音效
	public   	Camera  mainCamera;                 //主摄像机
	/// <summary>
	/// Becomes false for two seconds after a hit animation ends (ChangeHit) and is set back to true
	/// in OnDespawned.
	/// </summary>
	private  	bool _isCanBeHit = true;    //该鱼是否可以被击中

	/// <summary>
	/// Captured once in Start and restored in OnDespawned, because waitDie shrinks the fish to zero
	/// scale.
	/// </summary>
	private		Vector3 sourceScale;				//鱼的原始缩放
	private  	int mId;
	private 	int mOdds;

	private  	FishType mType;
	private 	int  mSpecialType;
	private     int mGroupId;       //鱼的群组ID

	private     hoMove mHm;
	/// <summary>
	/// Each bullet here has IsLock cleared, and the list is emptied, whenever clearLockBullets
	/// runs, which both death paths do.
	/// </summary>
	private List<bulletObject> mLockBullets = new List<bulletObject>(); //锁定该鱼的子弹列表

	/// <summary>
	/// Static, so one flag is shared by every fish; when true, LateUpdate mirrors the z tilt.
	/// </summary>
	public static bool isReverse = false;

	public 		bool m_bAngleFix = true;          //翻转后是否转头
    private     int mPropType;

	//锁定框对象
	private Transform targetFrame;

    private FishDummyParControl _dummyParControl;

	public List<bulletObject> LockBullets{
		get{return mLockBullets;}
	}

	public int PropType{
		get{return mPropType;}
	}

	public int Id{
		get{return mId;}
	}
	
	public int Odds{
		get{return mOdds;}
	}

	public FishType Type{
		get{return mType;}
	}

	public hoMove  Hm{
		get{return mHm;}
	}

	public int SpecialType{
		get{return mSpecialType;}
    }

	public int GroupId{
		get{return mGroupId;}
	}

	//得到该鱼是否可以被击中
	public bool CanBeHit
	{
		get { return _isCanBeHit; }
	}

	//获取是否转头
	public bool ANGLEFIX{
		get{return m_bAngleFix;}
		set{m_bAngleFix = value;}
	}

	//初始化鱼的数据
	public void init(int id, int odds, FishType type, hoMove hm, int propType, int specialType=-1, int groupId=-1, bool bAngleFix = true){
		//锁定框对象初始化
		targetFrame = transform.FindChild("targetFrame");
        if (targetFrame != null)
            targetFrame.gameObject.SetActive(false);

		mId = id;
		mOdds = odds;
		mType = type;
		mHm = hm;
        mPropType = propType;

		mSpecialType = specialType;
		mGroupId = groupId;

        if(_dummyParControl!=null)
            _dummyParControl.SetParActive(true);

		ANGLEFIX = bAngleFix;

		SetFishSound(type);
	}

    private void Awake()
    {
        _dummyParControl = gameObject.GetComponent<FishDummyParControl>();
    }

	/// <summary>
	/// The scale read here is the one OnDespawned restores after every despawn.
	/// </summary>
	private void Start () {

		sourceScale = transform.localScale;

	}
	// 设置鱼的死亡音效
	public void SetFishSound(FishType fType)
	{
		// The similar and chain sounds are loaded for every type, and the two bomb types then
		// clear them. Types not listed get no death sound of their own.
		similarDeadSound = soundManager.Instance.getAudioClip(soundEffectType.SimilarDeadSound);
		chainDeadSound = soundManager.Instance.getAudioClip(soundEffectType.ChainDeadSound);
		fishDeadSound = null;
		switch (fType)
		{
			case FishType.middle_08_qiyu:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.qiyu);
				break;
			case FishType.middle_09_haigui:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.haigui);
				break;
			case FishType.middle_10_shiziyu:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.shiziyu);
				break;
			case FishType.middle_11_hetun:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.hetun);
				break;
			case FishType.middle_12_denglongyu:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.denglongyu);
				break;
			case FishType.middle_13_bianfuyu:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.bianfuyu);
				break;
			case FishType.large_15_shayu:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.shayu);
				break;
			case FishType.large_17_dujiaojing:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.dujiaojing);
				break;
			case FishType.large_18_long:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.slong);
				break;
			case FishType.special_21_partBomb:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.jubuzhadan);
				similarDeadSound = null;
				chainDeadSound = null;
				break;
			case FishType.special_22_volcano:
				fishDeadSound = soundManager.Instance.getAudioClip(soundEffectType.qupingzhadan);
				similarDeadSound =null;
				chainDeadSound = null;
				break;
			default:
				// 其余的物种无声音
				fishDeadSound = null;
				break;
		}
	}
	
	
	
	private void Update(){

	}

    /// <summary>
    /// 主要处理转身问题
    /// </summary>
    private void LateUpdate()
    {
        //靠移动的鱼，移动方向的方向发生了更改，那么需要自动执行转头
        if (m_bAngleFix && Type != FishType.special_22_volcano && Type != FishType.special_21_partBomb && Type != FishType.special_20_noShape)
        {
            // eulerAngles.y comes back in 0..360, so values above 180 are shifted into -180..180;
            // for example, 270 becomes -90.
            float yRotation = transform.eulerAngles.y;
            if (yRotation > 180)
            {
                yRotation -= 360;
            }
            else if (yRotation < -180)
            {
                yRotation += 360;
            }

            // The tilt is piecewise linear in heading. At 0 the tilt is 0, at 90 it is 60, at 120
            // it is 40 and at 180 it is 0 again; on the negative side, -120 gives -40. The fish
            // therefore leans most when heading sideways, and the three branches meet without
            // jumps.
            float zRotation;
            if (yRotation <= 90 && yRotation >= -90)
            {
                zRotation = yRotation * 2 / 3;
            }
            else if (yRotation > 90 && yRotation <= 180)
            {
                zRotation = -yRotation * 2 / 3 + 120;
            }
            else
            {
                zRotation = -yRotation * 2 / 3 - 120;
            }

            if (isReverse)
            {
                zRotation = -zRotation;
            }

            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, zRotation);
        }
        else
        {
            // Bombs, shapeless fish and fish with the angle fix off are held at a fixed x=90, z=90
            // orientation.
            transform.eulerAngles = new Vector3(90, transform.eulerAngles.y, 90);
        }

        // The lock check runs only when the fish has a targetFrame child and a bullet manager
        // exists.
        if (targetFrame != null && bulletManager.Instance != null)
        {
            checkLockFrame();
        }
    }
	
	/// <summary>
	/// The id is removed from the manager's table before the despawn. The despawn itself is delayed
	/// one frame by waitOneFrame.
	/// </summary>
	private void dieFromEnd(){

		Dictionary<int,fishObject> dict = fishManager.Instance.fishTable;
        if (dict.ContainsKey(mId)){
			dict.Remove(mId);
		}

		clearLockBullets();
		//这里先将当前死亡的鱼自身的特效关掉
		hideSpecialHandle();
        StartCoroutine(waitOneFrame());
	}
	//检查是否存在鱼的锁定框
	public void checkLockFrame(){
        // If no slot matches, the loop runs out with i at 4. For example, with slots [-1, 7, -1,
        // -1] and mId 7, it breaks at i=1 and the frame is shown.
        int i = 0;
	    for(i = 0; i < 4; i++)
	    {
	        if(bulletManager.Instance.LockFishId[i] == mId)
            {
                break;
            }
	    }
		if(i == 4){
			targetFrame.gameObject.SetActive (false);
        }else{
			targetFrame.gameObject.SetActive (true);
		}
    }
	//当一条具有特殊属性的鱼死掉时，所有已经出现的特效都需要被暴力擦掉
	public void hideSpecialHandle(){
		//看是否锁定框还打开着，先给清掉
		Transform temp = transform.FindChild ("targetFrame");
		// Each child is looked up by name, and children that are missing or already inactive are
		// skipped.
		if (temp != null && temp.gameObject.activeSelf) {
			temp.gameObject.SetActive(false);
        }
		//查找是否自身是个什么属性
		temp = transform.FindChild ("attribute");
		if (temp != null && temp.gameObject.activeSelf) {
			temp.gameObject.SetActive(false);
		}
		//链鱼
		temp = transform.FindChild ("chain");
		if (temp != null && temp.gameObject.activeSelf) {
			temp.gameObject.SetActive(false);
		}
		//相似鱼
		temp = transform.FindChild ("similar");
		if (temp != null && temp.gameObject.activeSelf) {
			temp.gameObject.SetActive(false);
		}
		//炸弹鱼的倍数描述
		temp = transform.FindChild ("odds");
		if (temp != null && temp.gameObject.activeSelf) {
			temp.gameObject.SetActive(false);
		}
	}
    private System.Collections.IEnumerator waitOneFrame()
    {
        yield return null;
        PoolManager.Pools["fishPool"].Despawn(transform);
        
    }
	// 当鱼被击中时的
	public void dieFromHit(){
		// Disabling the component stops LateUpdate, and disabling the collider keeps the dying
		// fish from being hit again.
		mHm.Stop ();
		enabled = false;
		collider.enabled = false;
		//鱼死亡的时候先清空锁定列表
		clearLockBullets ();
		StartCoroutine (waitDie ());
	}

	//清除该鱼得锁定子弹
	public void clearLockBullets(){
		for(int i = 0 ; i < LockBullets.Count; i++){
			LockBullets[i].IsLock = false;
		}
		LockBullets.Clear();

		gameInfo gInfo = gameInfo.getInstance ();
		// Only acts while the LockFire bit is set. In the guide, the guide scene is told.
		// Otherwise the game scene is told only when the player's own desk slot locks this fish or
		// is empty (-1).
		if ((gInfo.CurrentProp & BuffType.LockFire) != 0) {
			if(gInfo.CurrentState == GameState.OnGuide)
            {
				GuideScene.Instance.toggleFindLockFish (Id);
			}else{
                if (bulletManager.Instance.LockFishId[(int)gInfo.UserGameInfo.DeskIndex] == Id
                || bulletManager.Instance.LockFishId[(int)gInfo.UserGameInfo.DeskIndex] == -1)
                    gInfo.GameScene.toggleFindLockFish (Id);
            }
		}
    }
	//鱼被击死的时候
	private IEnumerator waitDie(){

		//死亡特效
		Animator ator = GetComponent<Animator>();
		// With an Animator, the fish enters the dead-tagged state and waits until it is 80%
		// played. It then turns off its particles, shrinks to zero over 0.5 s and waits that 0.5
		// s. Without an Animator, it just waits 1.2 s before despawning.
		if (ator != null) {
			ator.SetBool ("dead", true);

			while (!ator.GetCurrentAnimatorStateInfo (0).IsTag ("dead")) {
				//等待动画播放
				yield return null;
			}

			while (ator.GetCurrentAnimatorStateInfo (0).normalizedTime < 0.8) {
				//鱼播放死亡动画时，特效要提前播，否则死亡动画播完了，特效还在，会导致特效自身动画无法到最后一帧而白光不消去
				yield return null;
			}

            if (_dummyParControl != null)
                _dummyParControl.SetParActive(false);

			iTween.ScaleBy (gameObject, iTween.Hash ("amount", Vector3.zero, "time", 0.5f, 
			                                         "easetype",iTween.EaseType.easeInSine));

			yield return new WaitForSeconds (0.5f);

		} else {
			//没有死亡动画的死亡方式，
			yield return new WaitForSeconds (1.2f);

		}
		PoolManager.Pools["fishPool"].Despawn(transform); 
   	}

	private void OnDespawned()
    {
		// The movement controller is cleared of path, messages and stop point, and its speed is
		// reset from FishData.fishSpeed indexed by the fish type.
		mHm.pathContainer = null;
		mHm.Reset();
		mHm._messages.Clear();
		mHm.StopAtPoint = null;
		mHm.speed = FishData.fishSpeed[(int)Type];

		collider.enabled = true;
		enabled = true;

		// Stopping tweens before restoring the scale keeps an unfinished shrink from overriding
		// sourceScale.
		iTween.Stop (gameObject);
		transform.localScale = sourceScale;
		_isCanBeHit = true;

		//如果是传送门鱼的话
		//将其自身销毁
		if (Type == FishType.large_19_likui) {
			// This type is taken out of the pool and destroyed instead of being kept for reuse.
			PoolManager.Pools["fishPool"].SelfDestruct(transform);
            UnityEngine.Object.Destroy(this.gameObject);
        }
	}

	//开始处理受击状态
	public void handleBeHit()
	{
		StartCoroutine(waitHitFinish());
	}

	/// <summary>
	/// Requires an Animator. It waits while the state is tagged swim. If the next state is tagged
	/// beHit, it waits until that state finishes or dead is set, then switches back to swimming.
	/// Any other state ends the coroutine without changes.
	/// </summary>
	private IEnumerator waitHitFinish()
	{
		Animator ator = this.GetComponent<Animator>();
		while (ator.GetCurrentAnimatorStateInfo(0).IsTag("swim"))
		{
			yield return null;
		}
		if (ator.GetCurrentAnimatorStateInfo(0).IsTag("beHit"))
		{
			while (!ator.GetBool("dead") && ator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0)
			{
				yield return null;
			}
			ator.SetBool("hit", false);
			ator.SetBool("swim", true);
			StartCoroutine(ChangeHit());
		}
	}

	private IEnumerator ChangeHit()
	{
		// Blocks further hits for two seconds after a hit animation.
		_isCanBeHit = false;
		yield return new WaitForSeconds(2);
		_isCanBeHit = true;
	}

}
