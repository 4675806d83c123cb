/*
 * Runs the cannons of a four-seat fishing table: it aims each seat's muzzle, decides when the
 * local player fires, charges coins, spawns pooled bullets and replays other seats' shots from
 * network messages. Touch callbacks (press, drag, release, click) set flags that Update and
 * several coroutines read. A held press starts tempAutoFire, the seekFish prop turns clicks into
 * setLockFish and the lockFire loop, and the twinkle prop drives autoFire. Local shots go through
 * handleSelfFire, which picks an affordable gun value, deducts coins, spawns bullets and sends the
 * fire message with ids from the wrapping counter in plusBulletId. Per-seat arrays are indexed by
 * desk index 0–3, and Awake must run before Start because Start reads the seat that Awake stores.
 */
using MileZa.Net;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using gameConfig;
using sg.gf.mina.Entity;
using PathologicalGames;
using System.Globalization;

/// <summary>
/// Singleton component; the Awake override calls the base Awake first, so the singleton setup
/// happens before seat data is read.
/// </summary>
public class bulletManager : MonoSingleton<bulletManager>
{
    /// <summary>
    /// Shared game state, read for the prop bit flags in CurrentProp, the battery types, the coin
    /// counts and the seat and table ids.
    /// </summary>
    private gameInfo mGameInfo = gameInfo.getInstance();
    /// <summary>
    /// Stays null until Start assigns it, so every firing path that reads WeaponType depends on
    /// Start having run.
    /// </summary>
    private gameScene mGameScene;

    public Material[] sceneMaterials;                  //图片资源管理器
    public GameObject[] batteryPrefab;                 //炮台资源
    public Transform[] bulletPrefab;                   //子弹资源
    public Transform[] fishNetPrefab;                  //渔网资源
    public Transform[] specialBombParticlePrefab;      //爆炸特效资源
    public Camera mainCamera;                          //主摄像机
    public Camera uiCamera;                            //摄像机

    private GameObject bg;
    private bool isLockFire;                           //是否处于锁定发炮状态
    /// <summary>
    /// 是否处于等30秒的爆炸状态
    /// </summary>
    private bool _isWaitForSpecialFire = false;

    /// <summary>
    /// 是否处于发射超级武器状态
    /// </summary>
    private bool _isSuperWeaponFiring = false;

    public int currentFrame;
    public byte nextBulletColliderType = 0;            //下一轮子弹的碰撞器类型

    /// <summary>
    /// Seat 0–3. Values above 1 mean the player sits on the upper side, which reverses fish
    /// movement and swaps the muzzle slots in Start.
    /// </summary>
    private byte ownDeskIndex = 0;     //自己的桌号
    /// <summary>
    /// Coin cost of one bullet. The triple-barrel weapon (ziDongPao) costs three times this per
    /// shot.
    /// </summary>
    private int currentGunValue = 100;    //当前玩家炮值    
    /// <summary>
    /// Lowest gun value the player may use. handleSelfFire uses it as the floor when coins drop
    /// below the current gun value.
    /// </summary>
    private int currentMinGunValue = 100; //当前玩家最低炮值


    /// <summary>
    /// Set by pressBackCollider. Cleared by releaseBackCollider and at the end of autoFire.
    /// </summary>
    private bool isPressBg = false;		   //是否按下BACKGROUND
    /// <summary>
    /// Grows in Update while the press is held. Once it reaches one fire interval, tempAutoFire
    /// starts.
    /// </summary>
    private float pressTime = 0;		   //按下时间
    /// <summary>
    /// Guards useAutoFireProp so that only one autoFire coroutine runs at a time.
    /// </summary>
    private bool isAutoFire = false;	   //是否是自动开炮
    /// <summary>
    /// Next local bullet id, kept in 0..10000 by plusBulletId.
    /// </summary>
    private int mBulletId = 0;			   // 当前子弹的ID，初始化为0
    /// <summary>
    /// True while the lockFire loop is running; changeLockFish reads it so it does not start a
    /// second lockFire.
    /// </summary>
    private bool lockAutoFireRunning;      //锁定自动开炮是否在运行
    #region init
    /// <summary>
    /// Per-seat arrays, indexed by desk index. After the swap in Start, the local seat's index
    /// points at the bottom screen area.
    /// </summary>
    private lockBarObject[] lockBars = new lockBarObject[4];  //锁定框数组
    private Transform[] muzzles = new Transform[4];           //修炮3D模型的父物体数组
    private Animator[] gunAnimators = new Animator[4];        //开炮动画数组
    private bool[] isRePlay = new bool[4];                    //开始动画的标志数组
    /// <summary>
    /// Flash tweens per seat and barrel. Only the triple-barrel battery fills barrels 1 and 2; the
    /// others use slot 0.
    /// </summary>
    private TweenAlpha[,] gunFireTa = new TweenAlpha[4, 3];       //开炮光闪
    /// <summary>
    /// Per seat, an object on the barrel that is hidden each time that seat fires. setBattery
    /// registers one for the Lightning and bomb batteries.
    /// </summary>
    private Dictionary<int, GameObject> _hideBulletPre = new Dictionary<int, GameObject>();
    /// <summary>
    /// A value of -1 means the seat has no locked fish; any other value is a key into the fish
    /// manager's fishTable.
    /// </summary>
    private int[] lockFishId = new int[4];                    //锁定的鱼ID数组

    //专属属性public
    public lockBarObject[] LockBars { get { return lockBars; } }
    public Transform[] Muzzles { get { return muzzles; } }
    public int[] LockFishId { get { return lockFishId; } }
    /// <summary>
    /// Write-only, set from outside when the player changes gun value.
    /// </summary>
    public int CurrentGunValue { set { currentGunValue = value; } }
    public int CurrentMinGunValue { set { currentMinGunValue = value; } }
    public int BulletId { get { return mBulletId; } }

    protected override void Awake()
    {
        base.Awake();
        currentFrame = 0;
        nextBulletColliderType = 0;
        // Seat and gun values are copied from the shared user info once, at startup.
        ownDeskIndex = mGameInfo.UserGameInfo.DeskIndex;
        currentMinGunValue = mGameInfo.UserGameInfo.MinGunValue;
        currentGunValue = mGameInfo.UserGameInfo.GunValue;
        // The static fishObject.isReverse flag flips fish handling for every fish when the player
        // sits in seat 2 or 3.
        if (ownDeskIndex > 1)
        {
            fishObject.isReverse = true;
        }
        else
        {
            fishObject.isReverse = false;
        }
    }



    /// <summary>
    /// Finds the cameras and the per-seat muzzles by fixed scene paths. Each "areaN/muzzle" under
    /// the UI camera must exist and have a "lockBar" child with a lockBarObject, or the lookups
    /// throw.
    /// </summary>
    void Start()
    {
        mGameScene = MonoSingleton<gameScene>.Instance;
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        uiCamera = GameObject.Find("UIGame1/Camera").GetComponent<Camera>();
        bg = uiCamera.transform.FindChild("backCollider").gameObject;
        for (int i = 0; i < 4; ++i)
        {
            muzzles[i] = uiCamera.transform.FindChild("area" + i + "/muzzle");
            lockBars[i] = muzzles[i].transform.FindChild("lockBar").GetComponent<lockBarObject>();
            // Every seat starts with no lock.
            lockFishId[i] = -1;
        }
        // For seats 2 and 3 the slots are swapped pairwise (0 with 2, 1 with 3), so
        // muzzles[ownDeskIndex] is the bottom area. The main camera and background are then turned
        // 180 degrees so the player's side appears at the bottom.
        if (ownDeskIndex > 1)
        {
            gameInfo.swap<Transform>(ref muzzles[0], ref muzzles[2]);
            gameInfo.swap<Transform>(ref muzzles[1], ref muzzles[3]);
            gameInfo.swap<lockBarObject>(ref lockBars[0], ref lockBars[2]);
            gameInfo.swap<lockBarObject>(ref lockBars[1], ref lockBars[3]);
            mainCamera.transform.eulerAngles = new Vector3(90, 180, 0);
            GameObject.Find("Plane").transform.eulerAngles = Vector3.zero;
            GameObject.Find("bubble").transform.eulerAngles = new Vector3(0, 180, 0);
        }
    }
    #endregion
    /// <summary>
    /// Every frame it advances the shot cooldown, handles hold-to-fire for the local seat and turns
    /// every locked seat's muzzle toward its fish.
    /// </summary>
    void Update()
    {
        // Time since the last local shot. handleSelfFire resets it, and clickBackCollider and
        // normalLockFire compare it with the fire interval.
        fireDeltaTime += Time.deltaTime;

        if (isPressBg)
        {
            // The twinkle prop or a special battery cancels hold-to-fire, because those modes fire
            // by other means.
            if ((mGameInfo.CurrentProp & (uint)propState.twinkle) != 0 || Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
            {
                releaseBackCollider();
            }
            else
            {
                pressTime += Time.deltaTime;
                // doubleTime adds one shot per second to the rate. For example, a base rate of 4
                // becomes 5, so the interval drops from 0.25 s to 0.2 s.
                float fireRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                if ((mGameInfo.CurrentProp & (int)propState.doubleTime) != 0)
                {
                    fireRate++;
                }
                // After the press has been held for one interval, tempAutoFire starts once.
                // tempAutoFireStartFlag blocks further starts until release.
                if (pressTime >= 1f / fireRate && !tempAutoFireStartFlag)
                {
                    tempAutoFireStartFlag = true;
                    tempAutoFireFlag = true;
                    StartCoroutine(tempAutoFire());
                }
                // While held, the muzzle follows the pointer unless a lock or the seekFish prop
                // controls the aim.
                if (!isLockFire && (mGameInfo.CurrentProp & (int)propState.seekFish) == 0)
                {
                    muzzles[ownDeskIndex].transform.localEulerAngles =
                        new Vector3(0, 0, caculateBatteryDirection(Input.mousePosition, ownDeskIndex));
                }
            }
        }

        // The post-increment compares the old value, so the counter runs 0..99999 and then
        // restarts at 0.
        if (currentFrame++ == 99999)
        {
            currentFrame = 0;
        }
        // Tracks locks for all four seats, including other players' seats set through
        // handleLockFish. Ids missing from fishTable are skipped here, not cleared.
        if (MonoSingleton<fishManager>.Instance != null)
        {
            var fishTable = MonoSingleton<fishManager>.Instance.fishTable;
            for (int i = 0; i < 4; ++i)
            {
                if (lockFishId[i] > -1 && fishTable.ContainsKey(lockFishId[i]))
                {
                    // The fish's collider centre is projected to screen space, because
                    // caculateBatteryDirection works in screen coordinates.
                    Vector3 fishPos = fishTable[lockFishId[i]].transform.collider.bounds.center;
                    Vector2 fishScreenPos = mainCamera.WorldToScreenPoint(fishPos);
                    float z = caculateBatteryDirection(fishScreenPos, i);
                    muzzles[i].transform.localEulerAngles = new Vector3(0, 0, z);
                }
            }
        }
    }
    //接口
    /// <summary>
    /// 当背景图被按下
    /// </summary>
    public void pressBackCollider()
    {
        // Presses are ignored under twinkle, because autoFire is already firing then.
        if ((mGameInfo.CurrentProp & (uint)propState.twinkle) != 0)
        {
            return;
        }
        nowAutoFireStatue = (mGameInfo.CurrentProp & (uint)propState.twinkle) == 0 ? true : false;
        isPressBg = true;
        if (!isLockFire && (mGameInfo.CurrentProp & (int)propState.seekFish) == 0)
        {
            // Aims immediately at the touch point so the first shot of a hold goes where the
            // player pressed.
            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
        }
    }
    //免死金牌使用完之后再起动
    public void useAutoFireProp()
    {
        // Starts autoFire only when no lock-fire is active and autoFire is not already running.
        // lockFire calls this on exit when twinkle is still set.
        if (!isLockFire && !isAutoFire)
        {
            isAutoFire = true;
            StartCoroutine(autoFire());
        }
    }
    /// <summary>
    /// 当背景图被释放
    /// </summary>
    public void releaseBackCollider()
    {
        // Clearing tempAutoFireFlag ends the tempAutoFire loop when it next wakes. Clearing the
        // start flag lets the next hold start a new one.
        isPressBg = false;
        pressTime = 0;
        tempAutoFireFlag = false;
        tempAutoFireStartFlag = false;
    }
    /// <summary>
    /// 当背景图被拖拽
    /// </summary>
    public void dragBackCollider(UnityEngine.GameObject go, Vector2 delta)
    {
        // Dragging re-aims only during a press and only when neither a lock nor seekFish controls
        // the aim.
        if (isPressBg && !isLockFire && (mGameInfo.CurrentProp & (int)propState.seekFish) == 0)
        {
            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
        }
    }
    /// <summary>
    /// 自动开炮
    /// </summary>
    IEnumerator autoFire()
    {
        // Fires at the current fire rate while twinkle is active, no lock is set, seekFish is off
        // and coins cover a shot. The interval is recomputed on each pass, so battery or
        // doubleTime changes apply at once.
        MonoSingleton<gameScene>.Instance.hideButtonBar();
        while ((mGameInfo.CurrentProp & (uint)propState.twinkle) != 0
            && !isLockFire
            && (mGameInfo.CurrentProp & (int)propState.seekFish) == 0 
            && isBulletEnough())
        {
            handleNormalFire();
            float fireRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if ((mGameInfo.CurrentProp & (int)propState.doubleTime) != 0)
            {
                fireRate++;
            }
            yield return new WaitForSeconds(1.0f / fireRate);
        }
        // Once the loop ends, the hold and auto flags are reset. If coins fell below one shot, the
        // scene's auto-fire toggle is switched off.
        isPressBg = false;
        isAutoFire = false;
        pressTime = 0;
        if (mGameInfo.GameScene.currentDisplayCoinCount < currentGunValue)
        {
            mGameInfo.GameScene.toggelAutoFire(false);
        }
    }
    /// <summary>
    /// 判断用于开炮的金币是否足够
    /// </summary>
    /// <returns></returns>
    bool isBulletEnough()
    {
        // Coins must cover one shot. For example, with a gun value of 100, a single barrel needs
        // 100 displayed coins and the triple barrel needs 300.
        if (mGameInfo.CurrentBatteryType != (int)batteryType.ziDongPao)//当不是3管炮
        {
            return mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue;
        }
        return mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue * 3;
    }
    /// <summary>
    /// Keeps tempAutoFire looping; releaseBackCollider clears it.
    /// </summary>
    bool tempAutoFireFlag = false;
    /// <summary>
    /// Marks that a tempAutoFire was already started during the current hold.
    /// </summary>
    bool tempAutoFireStartFlag = false;
    bool nowAutoFireStatue = false;
    //临时发炮方法
    IEnumerator tempAutoFire()
    {
        MonoSingleton<gameScene>.Instance.hideButtonBar();
        // When coins are short, the shot is skipped but the loop keeps waking, so firing resumes
        // by itself once coins arrive. Under seekFish, each shot goes at the locked fish through
        // normalLockFire, which also applies the cooldown.
        while (tempAutoFireFlag)
        {
            if(isBulletEnough())
            {
                if ((mGameInfo.CurrentProp & (uint)propState.seekFish) != 0)
                {
                    normalLockFire();
                }
                else
                {
                    handleNormalFire();
                }
            }
            float fireRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if ((mGameInfo.CurrentProp & (int)propState.doubleTime) != 0)
            {
                fireRate++;
            }
            yield return new WaitForSeconds(1.0f / fireRate);
        }
    }
    /// <summary>
    /// 当点击背景图
    /// </summary>
    public void clickBackCollider()
    {
        //5炮在开完炮后马上关闭发炮口
        if (_isSuperWeaponFiring)
        {
            return;
        }
        MonoSingleton<gameScene>.Instance.hideButtonBar();
        // Parsed as (single barrel and coins ≥ gun value) or (triple barrel and coins ≥ 3 × gun
        // value) or a special battery is active. A special battery fires regardless of coins;
        // otherwise a click without enough coins opens the shop.
        if (mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue && mGameScene.WeaponType[ownDeskIndex] != (int)batteryType.ziDongPao
            || (mGameScene.WeaponType[ownDeskIndex] == (int)batteryType.ziDongPao && mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue * 3
            || Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType)))
        {
            // With seekFish active, a click chooses a target instead of firing.
            if ((mGameInfo.CurrentProp & (int)propState.seekFish) != 0)
            {
                setLockFish();
            }
            else if (!isAutoFire)
            {
                float fireRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                if ((mGameInfo.CurrentProp & (int)propState.doubleTime) != 0)
                {
                    fireRate++;
                }
                // Cooldown check. For example, at rate 5 a click fires only if more than 0.2 s has
                // passed since the last shot.
                if (fireDeltaTime > 1.0f / fireRate)
                {
                    handleNormalFire();
                }
            }
            else
            {
                // While autoFire runs, clicks only re-aim; the autoFire loop does the firing.
                muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
            }
        }
        else
        {
            mGameScene.clickShop();
        }
        
    }
    /// <summary>
    /// 炮口瞄准鱼所用的方法
    /// </summary>
    public void setLockFish()
    {
        // Casts a ray through the touch point up to 820 units, against the main camera's culling
        // mask.
        Vector3 point = UICamera.currentTouch.pos;
        Ray ray = mainCamera.ScreenPointToRay(point);
        RaycastHit[] hits = Physics.RaycastAll(ray, 820, mainCamera.cullingMask);
        if (hits.Length > 0)
        {
            // Takes the first qualifying hit in the order RaycastAll returns, which is not sorted
            // by distance.
            for (int i = 0; i < hits.Length; ++i)
            {
                // The collider may belong to the fish itself or to a FishHitCollider child, which
                // points back to its fish through fishO.
                if (hits[i].collider.GetComponent<fishObject>() != null || hits[i].collider.GetComponent<FishHitCollider>() != null)
                {
                    Vector3 screenPos = mainCamera.WorldToScreenPoint(hits[i].collider.bounds.center);
                    fishObject lockFish = hits[i].collider.GetComponent<fishObject>();
                    if (lockFish == null)
                    {
                        lockFish = hits[i].collider.GetComponent<FishHitCollider>().fishO;
                    }
                    // Only lockable fish types are taken, and only when their centre projects
                    // inside the screen.
                    if (IsCanLock(lockFish.Type) && mGameInfo.isFishInScreen(screenPos))//如果打中的是鱼  这个条件是防止鱼位置判断失误！
                    {
                        int fishId = lockFish.Id;
                        // Switching targets: sends an unlock (flag 1) for the old fish here, then
                        // the lock (flag 0) for the new one below. The running lockFire picks up
                        // the new id on its next pass.
                        if (isLockFire)//之前已锁定鱼
                        {
                            int previousFishId = lockFishId[ownDeskIndex];
                            lockFishId[ownDeskIndex] = fishId;
                            MonoSingleton<fishManager>.Instance.toggleLockBar(ownDeskIndex, fishId, 0);
                            
                            MileZa.Net.NetMgr.GetSingletonPtr().SendLockFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, previousFishId, 1);
                            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(screenPos, ownDeskIndex));
                        }
                        else
                        {
                            // First lock: sets isLockFire, aims at once and starts the lockFire
                            // loop.
                            MonoSingleton<fishManager>.Instance.toggleLockBar(ownDeskIndex, fishId, 0);
                            lockFishId[ownDeskIndex] = fishId;
                            isLockFire = true;
                            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(screenPos, ownDeskIndex));
                            StartCoroutine(lockFire());
                        }

                        MileZa.Net.NetMgr.GetSingletonPtr().SendLockFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, fishId, 0);
                        break;
                    }
                }
            }
        }
        else
        {
            // With no hits at all, the click fires at the current lock. Hits that contain no
            // lockable fish do nothing.
            normalLockFire();
        }
    }

    /// <summary>
    /// Returns false for none, little_01_xueyu, special_21_partBomb and large_18_long, and true for
    /// every other type.
    /// </summary>
    public bool IsCanLock(gameConfig.FishType type)
    {
        if (type == FishType.none || type == FishType.little_01_xueyu)
        {
            return false;
        }
        if (type == FishType.special_21_partBomb)
        {
            return false;
        }
        if(type == FishType.large_18_long)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 自动瞄准时，有鱼游出屏幕就改变目标
    /// </summary>
    /// <param name="id">走出屏幕的鱼ID</param>
    public bool changeLockFish(int id)
    {
        // Asks the fish manager for a replacement when fish id leaves the screen. If one is found,
        // it becomes this seat's lock, lockFire starts if it is not running, the lock is sent, and
        // the method returns true. It returns false when there is no candidate.
        var fishTable = MonoSingleton<fishManager>.Instance.fishTable;
        fishObject tempFish = MonoSingleton<fishManager>.Instance.findLockNeedFish(id);
        if (tempFish != null)
        {
            int fishId = tempFish.Id;
            // Indexes fishTable directly, so the fish returned by findLockNeedFish must be in the
            // table.
            Vector3 fishPos = fishTable[fishId].transform.collider.bounds.center;
            Vector2 screenPos = mainCamera.WorldToScreenPoint(fishPos);
            if (!isLockFire)
            {
                isLockFire = true;
            }
            lockFishId[ownDeskIndex] = fishId;
            MonoSingleton<fishManager>.Instance.toggleLockBar(ownDeskIndex, fishId, 0);
            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(screenPos, ownDeskIndex));
            if (!lockAutoFireRunning)
            {
                StartCoroutine(lockFire());
            }
            MileZa.Net.NetMgr.GetSingletonPtr().SendLockFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, fishId, 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 他人发炮的相关方法
    /// </summary>
    /// <param name="fireInfo"></param>
    public void handleSomeoneFire(MsgEntityFapaoOther fireInfo)
    {
        // Seats whose battery was never set through setBattery have no animator, so their shots
        // are ignored.
        if (gunAnimators[fireInfo.zuoweihao] == null)
        {
            return;
        }
        // A locked shot reuses the muzzle angle, which Update keeps turned toward that seat's
        // locked fish. An aimed shot takes the angle of the first bullet entry. Remote bullets get
        // id -1.
        if (fireInfo.lockfish == 1)
        {
            createBullet(muzzles[fireInfo.zuoweihao].transform.localEulerAngles.z, fireInfo.zuoweihao, fireInfo.paovalue, true, -1);
        }
        else
        {
            muzzles[fireInfo.zuoweihao].transform.localEulerAngles = new Vector3(0, 0, fireInfo.paodans[0].fPosition);
            createBullet(fireInfo.paodans[0].fPosition, fireInfo.zuoweihao, fireInfo.paovalue, false, -1);
        }
        // Animations are restarted by name, because only coroutines started with a string can be
        // stopped with a string.
        StopCoroutine("fireAnimation_" + fireInfo.zuoweihao);
        StartCoroutine("fireAnimation_" + fireInfo.zuoweihao);
        if (_hideBulletPre.ContainsKey(fireInfo.zuoweihao) && _hideBulletPre[fireInfo.zuoweihao] != null)
        {
            _hideBulletPre[fireInfo.zuoweihao].SetActive(false);
        }
    }

    /// <summary>
    /// 自己开炮  点击开炮时点击位置应该存储起来以防自动开炮时会把炮台动传过去
    /// </summary>
    public void handleNormalFire()
    {
        // If a special battery is waiting for its 30-second timeout, firing now cancels the timer.
        // The shot counts as the super-weapon shot, and the scene then discharges the special
        // battery.
        if (_isWaitForSpecialFire)
        {
            _isWaitForSpecialFire = false;
            _isSuperWeaponFiring = true;
            StopCoroutine("WaitForSpecialFire");
        }
        // Fires along the muzzle's current angle, which touch, drag or autoFire aiming set.
        float z = muzzles[ownDeskIndex].transform.localEulerAngles.z;
        handleSelfFire(z);
        if (_isSuperWeaponFiring)
        {
            _isSuperWeaponFiring = false;
            mGameScene.DischangeSpecialBattery();
        }
    }
    /// <summary>
    /// 自己开炮的相关方法
    /// </summary>
    /// <param name="angel"></param>
    public bool handleSelfFire(float angel, bool isLock = false)
    {
        int value = 0;
        // Coins needed for a full shot at the current gun value: three times the value for the
        // triple barrel.
        int currentValue = mGameScene.WeaponType[ownDeskIndex] == (int)batteryType.ziDongPao ? currentGunValue * 3 : currentGunValue;
        // Special batteries fire with value 0, so the bullet itself carries no gun value.
        if(Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            value = 0;
        }
        else if (mGameInfo.GameScene.currentDisplayCoinCount >= currentValue)//金币够一次开炮
        {
            value = currentGunValue;
        }
        else if (mGameScene.WeaponType[ownDeskIndex] == (int)batteryType.ziDongPao)//三管炮的情况下金币不够3倍炮值
        {
            if (mGameInfo.GameScene.currentDisplayCoinCount >= currentMinGunValue * 3)
            {
                for (int i = 11; i >= 0; --i)
                {
                    if (GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], i] * 3 <= mGameInfo.GameScene.currentDisplayCoinCount)
                    {
                        value = GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], i];
                        break;
                    }
                }
            }
            else
            {
                // Returns false without firing when three times the minimum gun value is
                // unaffordable.
                return false;
            }
        }
        else if (mGameInfo.GameScene.currentDisplayCoinCount >= currentMinGunValue)
        {
            for (int i = 11; i >= 0; --i)
            {
                if (GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], i] <= mGameInfo.GameScene.currentDisplayCoinCount)
                {
                    value = GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], i];
                    break;
                }
            }
        }
        else
        {
            return false;
        }
        // The charge is checked against the player's actual coin count, while the checks above use
        // the displayed count.
        long bulletCoin = mGameScene.WeaponType[ownDeskIndex] == (int)batteryType.ziDongPao ? 3 * value : value;
        if (mGameInfo.UserSelf.CoinCount < bulletCoin)
        {
            return false;
        }

        StopCoroutine("fireAnimation_" + ownDeskIndex);
        StartCoroutine("fireAnimation_" + ownDeskIndex);


        // Resets the cooldown read by clickBackCollider and normalLockFire.
        fireDeltaTime = 0;
        // Coins are deducted locally before the server message, and the HUD gets the negative
        // change.
        mGameInfo.UserSelf.CoinCount -= bulletCoin;
        mGameInfo.GameScene.updateUserInfo(ownDeskIndex, userInfoChangeType.CoinChanged, -bulletCoin);
        // The id is captured before the counter advances. For a triple shot starting at 7,
        // createBullet uses 7, 8 and 9, and createMinaPaoDan sends 7, 8 and 9 while moving the
        // counter to 10. At 9999 both give 9999, 10000 and 0.
        int bulletId = mBulletId;
        plusBulletId();
        createBullet(angel, ownDeskIndex, value, isLock, bulletId);
        MinaPaoDan[] paoDan;

        // Special-battery shots report value 0 and carry the special battery type in each bullet
        // entry.
        if (Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            value = 0;
            paoDan = createMinaPaoDan(angel, bulletId, mGameInfo.CurrentSpecialBatteryType);
        }
        else
        {
            paoDan = createMinaPaoDan(angel, bulletId);
        }


        // The lock flag is sent as 1 or 0, which handleSomeoneFire on other clients reads as
        // lockfish.
        MileZa.Net.NetMgr.GetSingletonPtr().SendFaPao(mGameInfo.UserGameInfo.TableId, ownDeskIndex, value, (byte)paoDan.Length, paoDan, isLock ? 1 : 0);
        if (_hideBulletPre.ContainsKey(ownDeskIndex) && _hideBulletPre[ownDeskIndex] != null)
        {
            _hideBulletPre[ownDeskIndex].SetActive(false);
        }
        MonoSingleton<soundManager>.Instance.playFireSound(mGameScene.WeaponType[ownDeskIndex]);
        return true;
    }

    /// <summary>
    /// 计算子弹的初始位置(已经转换到屏幕空间)
    /// </summary>
    /// <param name="deskIndex">桌号</param>
    /// <returns></returns>
    private Vector3 caculateBulletStartPos(byte deskIndex, int bulletIndex)
    {
        // Bullet index 1 starts at the muzzle centre, offset along local y by the weapon's
        // BulletRelativeMuzzlePos. Indexes 0 and 2 start 40 units left or right of it and 10 units
        // lower.
        Vector3 muzzlePos;

        float distance = Util.GetWeaponInfoById(mGameScene.WeaponType[deskIndex]).BulletRelativeMuzzlePos;
        if (bulletIndex == 1)
        {
            muzzlePos = muzzles[deskIndex].transform.TransformPoint(new Vector3(0, distance, 0));
        }
        else if (bulletIndex == 0)
        {
            muzzlePos = muzzles[deskIndex].transform.TransformPoint(new Vector3(-40, distance-10, 0));
        }
        else
        {
            muzzlePos = muzzles[deskIndex].transform.TransformPoint(new Vector3(40, distance-10, 0));
        }

        // The point is moved from UI-camera space to screen space, then into the main camera's
        // world 20 units in front of that camera, where bullets live.
        var screenP = uiCamera.WorldToScreenPoint(muzzlePos);
        return mainCamera.ScreenToWorldPoint(screenP + Vector3.forward*20);
    }
    /// <summary>
    /// 获取炮台朝向
    /// </summary>
    /// <param name="touchPos">点击屏幕位置</param>
    /// <param name="deskIndex">桌号</param>
    /// <returns></returns>
    public float caculateBatteryDirection(Vector3 touchPos, int deskIndex)
    {
        // The muzzle's screen position comes from the camera NGUI is currently processing; this is
        // the reference point for the angle.
        Vector3 gunDirectionPos = UICamera.currentCamera.WorldToScreenPoint(muzzles[deskIndex].transform.position);
        // dx/dy gives the angle from vertical. It is negated because positive z rotation turns
        // counter-clockwise. For example, a touch 100 px right and 100 px above the muzzle gives
        // atan(1) = 45°, so the rotation is -45.
        float tan = (touchPos.x - gunDirectionPos.x) / (touchPos.y - gunDirectionPos.y);
        float radian = Mathf.Atan(tan);
        float degree = radian * 180 / 3.14159f;
        degree = -degree;//转成炮台旋转的角度
        // 调整炮口旋转方向
        if (ownDeskIndex <= 1)
        {
            // 自己是下面的炮台
            if (deskIndex <= 1 && touchPos.y < gunDirectionPos.y)
            {
                if (touchPos.x < gunDirectionPos.x)
                {
                    degree += 180;
                }
                else
                {
                    degree -= 180;
                }
            }
            else if (deskIndex > 1 && touchPos.y > gunDirectionPos.y)
            {
                if (touchPos.x < gunDirectionPos.x)
                {
                    degree -= 180;
                }
                else
                {
                    degree += 180;
                }
            }
        }
        else
        {
            // 自己是上边的炮台
            if (deskIndex > 1 && touchPos.y < gunDirectionPos.y)
            {
                if (touchPos.x < gunDirectionPos.x)
                {
                    degree += 180;
                }
                else
                {
                    degree -= 180;
                }
            }
            else if (deskIndex <= 1 && touchPos.y > gunDirectionPos.y)
            {
                if (touchPos.x < gunDirectionPos.x)
                {
                    degree -= 180;
                }
                else
                {
                    degree += 180;
                }
            }
        }
        // 调整炮口旋转方向 end
        if (degree >= 90.0f)
        {
            degree = 90.0f;
        }
        else if (degree <= -90.0f)
        {
            degree = -90.0f;
        }
        return degree;
    }
    /// <summary>
    /// 生成子弹
    /// </summary>
    /// <param name="angel">朝向</param>
    /// <param name="deskIndex">桌号</param> 
    /// <param name="value">炮值</param>
    /// <param name="isLock">是否追踪</param>
    /// <param name="bulletId">子弹ID</param>
    private void createBullet(float angel, byte deskIndex, int value, bool isLock, int bulletId)
    {
        // The triple barrel fires three bullets at angel+10, angel and angel-10 (i = 0, 1, 2),
        // with start offsets left, centre and right. Ids past 10000 wrap to match plusBulletId.
        if (mGameScene.WeaponType[deskIndex] == (int)batteryType.ziDongPao)//三管炮
        {
            for (int i = 0; i < 3; ++i)
            {
                float itemAngel = angel + (1 - i) * 10;
                int itemBulletId = (bulletId + i) > 10000 ? (bulletId + i - 10000 -1) : bulletId+i;
                spawnBullet(itemAngel, deskIndex, value, isLock, itemBulletId, i);
            }
        }
        else
        {
            spawnBullet(angel, deskIndex, value, isLock, bulletId);
        }
    }
    //生成炸弹
    public void createBulletBomb(int itemId)
    {
        // A bomb item fires along the current muzzle angle at speed 60, with a random lifetime
        // between 1 and 2 seconds.
        float angle = muzzles[ownDeskIndex].transform.localEulerAngles.z;
        float time = Random.Range(1f, 2f);
        float speed = 60f;
        spawnBullet(angle,ownDeskIndex, 0,false, -1, 1,itemId,speed,time);
        
        // Serialised as "angle,time,speed" with invariant culture, so createSomeoneBulletBomb can
        // parse it the same way whatever the locale.
        string str = angle.ToString(CultureInfo.InvariantCulture)+ "," +time.ToString(CultureInfo.InvariantCulture)+ "," +speed.ToString(CultureInfo.InvariantCulture);
        MileZa.Net.NetMgr.GetSingletonPtr().SendGetBombCoin(itemId, str);
    }
    /// <summary>
    /// 生成他人的炸弹
    /// </summary>
    /// <param name="bomeOther"></param>
    public void createSomeoneBulletBomb(MsgEntityBombOther bomeOther)
    {
        // Expects three comma-separated invariant floats. A shorter or malformed string throws
        // before anything is spawned.
        string[] strs = bomeOther.vProps.Split(',');

        float angle = float.Parse(strs[0], CultureInfo.InvariantCulture);
        float time = float.Parse(strs[1], CultureInfo.InvariantCulture);
        float speed = float.Parse(strs[2], CultureInfo.InvariantCulture);
        
        spawnBullet(angle, bomeOther.zuoweihao, 0, false, -1, 1, bomeOther.itemId, speed, time);
    }
    private void spawnBullet(float angel, byte deskIndex, int value, bool isLock, int bulletId,
        int bulletIndex = 1, int ItemId = -1,
        float bombSpeed = -1,float disTime = -1)
    {
        Quaternion q = new Quaternion();
        var forward = Vector3.forward;
        int type = 0;
        Transform bullet = null;
        // Normal bullets use the seat's weapon prefab. Bomb items use prefab 6, swap the Bomb
        // child's sprite to "attribute" plus the item id, and pass the item id as the bullet type.
        if (ItemId == -1)
        {
            type = mGameScene.WeaponType[deskIndex];
            bullet = PoolManager.Pools["bulletPool"].Spawn(GetBulletPrefab(type));
        }
        else
        {
            type = ItemId;
            bullet = PoolManager.Pools["bulletPool"].Spawn(GetBulletPrefab(6));
            GameObject bomb = bullet.FindChild("Bomb").gameObject;

            tk2dSprite bombSprite = bomb.GetComponent<tk2dSprite>();
            bombSprite.SetSprite("attribute" + ItemId);
        }

        bullet.localEulerAngles = new Vector3(90f, 0, angel);

        // Seats 2 and 3 fire the other way, so the travel vector is reversed and the sprite is
        // turned an extra 180 degrees.
        if (deskIndex > 1)
        {
            forward = -forward;
            bullet.localEulerAngles = new Vector3(90f, 0, angel + 180);
        }
        // Rotating about y by -angel turns the travel vector within the x-z plane. For example,
        // angel 0 gives (0,0,1) for seat 0 and (0,0,-1) for seat 2.
        q.eulerAngles = new Vector3(0, -angel, 0);
        forward = q * forward;
        bullet.position = caculateBulletStartPos(deskIndex, bulletIndex);
        // Speed comes from the seat's weapon, unless a positive bombSpeed is given; the default -1
        // means none.
        float bulletSpeed = Util.GetWeaponInfoById(mGameScene.WeaponType[deskIndex]).BulletBaseSpeed;
        if (bombSpeed > 0)
        {
            bulletSpeed = bombSpeed;
        }
        // Passes the seat's current lock so a locked bullet can follow that fish. disTime is -1
        // unless a bomb sets a lifetime.
        bullet.GetComponent<bulletObject>().init(forward.normalized, bulletSpeed, value, deskIndex, isLock, lockFishId[deskIndex], type, bulletId,disTime);
    }
    //开炮光闪和开炮动画从头播放
    private void resetFireAnimationToBegin(int index)
    {
        // Snaps each flash to alpha 0 and tweens it to 1 over 0.1 s; gunFireAnimation fades it
        // back afterwards. The animator restarts the fapao state from time 0, and Update(0)
        // applies that pose at once.
        for (int i = 0; i < 3; i++)
        {
            TweenAlpha ta = gunFireTa[index, i];
            if (ta != null)
            {
                ta.alpha = 0;
                TweenAlpha.Begin(ta.gameObject, 0.1f, 1.0f);
            }
        }
        StartCoroutine(gunFireAnimation(index));
        if (gunAnimators[index] != null)
        {
            gunAnimators[index].Play(Animator.StringToHash("Base Layer.fapao"), 0, 0);
            gunAnimators[index].Update(0);
        }
    }
    /// <summary>
    /// Waits out the 0.1 s fade-in, then fades each flash to 0 over 0.1 s.
    /// </summary>
    IEnumerator gunFireAnimation(int index)
    {
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < 3; i++)
        {
            TweenAlpha ta = gunFireTa[index, i];
            if (ta != null)
            {
                TweenAlpha.Begin(ta.gameObject, 0.1f, 0.0f);

            }
        }
    }
    #region 动画播放
    /// <summary>
    /// One coroutine per seat, so each seat's animation can be stopped and restarted by name on its
    /// own. It plays fapao to its end, then switches to wait. It reads gunAnimators[index]
    /// directly, so setBattery must have run for the seat.
    /// </summary>
    IEnumerator fireAnimation_0()
    {
        int index = 0;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));
    }
    /// <summary>
    /// Seat 1 version of the fire animation.
    /// </summary>
    IEnumerator fireAnimation_1()
    {
        int index = 1;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));
    }
    /// <summary>
    /// Seat 2 version of the fire animation.
    /// </summary>
    IEnumerator fireAnimation_2()
    {
        int index = 2;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));
    }
    /// <summary>
    /// Seat 3 version of the fire animation.
    /// </summary>
    IEnumerator fireAnimation_3()
    {
        int index = 3;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));
    }
    #endregion


    /// <summary>
    /// Clearing the lock stops Update from turning that seat's muzzle; the seat's fire animation is
    /// also stopped.
    /// </summary>
    public void handleSomeoneQuit(int index)
    {
        lockFishId[index] = -1;
        StopCoroutine("fireAnimation_" + index);
    }
    //开炮光闪
    public void gunFireTweenEnd()
    {
        // Tween-finished callback: the tweener that just finished is reset and its object is
        // hidden.
        var twe = UITweener.current;
        twe.ResetToBeginning();
        twe.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts at 1, so the first click passes the cooldown at any fire rate above 1.
    /// </summary>
    float fireDeltaTime = 1;
    /// <summary>
    /// Fires one locked shot at the seat's locked fish if that fish is still in fishTable and the
    /// cooldown has passed; otherwise it does nothing.
    /// </summary>
    void normalLockFire()
    {
        var fishTable = MonoSingleton<fishManager>.Instance.fishTable;
        int fishId = -1;
        fishId = lockFishId[ownDeskIndex];
        if (fishTable.ContainsKey(fishId))
        {
            Vector3 fishPos = fishTable[fishId].transform.collider.bounds.center;
            Vector2 fishScreenPos = mainCamera.WorldToScreenPoint(fishPos);
            if (fishTable.ContainsKey(fishId))
            {
                float z = caculateBatteryDirection(fishScreenPos, ownDeskIndex);
                float fireRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                if ((mGameInfo.CurrentProp & (int)propState.doubleTime) != 0)
                {
                    fireRate++;
                }
                if (fireDeltaTime > 1.0f / fireRate)
                {
                    handleSelfFire(z, true);
                }
            }
        }
    }
    /// <summary>
    /// 锁定自动开炮 
    /// </summary>
    IEnumerator lockFire()
    {
        // Runs while seekFish is active. Each pass aims at the locked fish, reading lockFishId
        // again so target switches apply. It fires only when twinkle is also set and coins cover
        // the gun value, and turns auto-fire off when coins are short.
        var fishTable = MonoSingleton<fishManager>.Instance.fishTable;
        int fishId = -1;
        while ((mGameInfo.CurrentProp & (int)propState.seekFish) != 0)
        {
            lockAutoFireRunning = true;
            fishId = lockFishId[ownDeskIndex];
            if (fishTable.ContainsKey(fishId))
            {
                Vector3 fishPos = fishTable[fishId].transform.collider.bounds.center;
                Vector2 fishScreenPos = mainCamera.WorldToScreenPoint(fishPos);
                // Off-screen fish are skipped without ending the loop. A fish missing from
                // fishTable ends it through the break.
                if (mGameInfo.isFishInScreen(fishScreenPos))
                {
                    float angel = caculateBatteryDirection(fishScreenPos, ownDeskIndex);
                    if ((mGameInfo.CurrentProp & (int)propState.twinkle) != 0 && mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue)
                    {
                        handleSelfFire(angel, true);
                    }
                    else if (mGameInfo.GameScene.currentDisplayCoinCount < currentGunValue)
                    {
                        mGameInfo.GameScene.toggelAutoFire(false);
                    }
                }
            }
            else
            {
                break;
            }
            float fireRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if ((mGameInfo.CurrentProp & (int)propState.doubleTime) != 0)
            {
                fireRate++;
            }
            yield return new WaitForSeconds(1.0f / fireRate);
        }
        // Teardown: clears the lock state, hands firing back to autoFire if twinkle is still on,
        // and sends an unlock for the last fish. If that fish still exists, the fish manager is
        // told to drop the lock.
        lockAutoFireRunning = false;

        isLockFire = false;
        if ((mGameInfo.CurrentProp & (int)propState.twinkle) != 0)
        {
            useAutoFireProp();
        }

        MileZa.Net.NetMgr.GetSingletonPtr().SendLockFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, fishId, 1);
        if (fishTable.ContainsKey(lockFishId[ownDeskIndex]))
        {
            lockFishId[ownDeskIndex] = -1;
            MonoSingleton<fishManager>.Instance.hanleLockFish(ownDeskIndex, fishId, 1);
        }
        lockFishId[ownDeskIndex] = -1;
    }

    /// <summary>
    /// Lock updates for any seat: flag 0 locks fishId and any other flag clears the lock. Update
    /// then turns that seat's muzzle.
    /// </summary>
    public void handleLockFish(int deskIndex, int fishId, int flag)
    {
        if (flag == 0)
        {
            lockFishId[deskIndex] = fishId;
        }
        else
        {
            lockFishId[deskIndex] = -1;
        }
    }


    /// <summary>
    /// 设置炮台
    /// </summary>
    /// <param name="deskIndex">桌号</param>
    /// <param name="batteryIndex">炮台编号</param>
    public void setBattery(int deskIndex, int batteryIndex)
    {
        // The muzzle is moved under the scene's parent for this battery, straightened, and the
        // seat's weapon type is recorded before the new model is built.
        muzzles[deskIndex].parent = mGameInfo.GameScene.GetMuzzlesParent(deskIndex, batteryIndex);
        muzzles[deskIndex].transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        mGameScene.WeaponType[deskIndex] = batteryIndex;
        Transform batteryChild = null;
        // Removes any previous "battery" child. The new instance is given that name below, so the
        // next call finds and replaces it.
        for (int i = 0; i < muzzles[deskIndex].childCount; ++i)
        {
            batteryChild = muzzles[deskIndex].GetChild(i);
            if (batteryChild.name == "battery")
            {
                Destroy(batteryChild.gameObject);
            }
        }

        GameObject battery = GetBatterGO(batteryIndex);
        battery.name = "battery";
        gunAnimators[deskIndex] = battery.GetComponent<Animator>();

        // Barrels 1 and 2 are cleared so that only the triple-barrel case below fills all three.
        gunFireTa[deskIndex, 1] = gunFireTa[deskIndex, 2] = null;
        // Each prefab keeps its flash at a fixed child path. A path that does not exist makes
        // FindChild return null, and GetComponent then throws.
        switch (batteryIndex)
        {
            case 0:
                gunFireTa[deskIndex, 0] = battery.transform.FindChild("paoguan/paotongparent/paotong/gunFire").GetComponent<TweenAlpha>();
                break;
            case 1:
                gunFireTa[deskIndex, 0] = battery.transform.FindChild("paotong/paoguan/paoguangunFire").GetComponent<TweenAlpha>();
                break;
            case 2:
                gunFireTa[deskIndex, 0] = battery.transform.FindChild("paotong/paotong/gunFire").GetComponent<TweenAlpha>();
                break;
            case 3:
                gunFireTa[deskIndex, 0] = battery.transform.FindChild("paoguan/paoguan/gunFire").GetComponent<TweenAlpha>();
                break;
            case (int)batteryType.ziDongPao:
                for (int i = 0; i < 3; i++)
                {
                    switch (i)
                    {
                        case 0:
                            gunFireTa[deskIndex, i] = battery.transform.FindChild("paoguan/paoguan/gunFire" + i).GetComponent<TweenAlpha>();
                            break;
                        case 1:
                            gunFireTa[deskIndex, i] = battery.transform.FindChild("paoguan/zuochujiao/gunFire" + i).GetComponent<TweenAlpha>();
                            break;
                        case 2:
                            gunFireTa[deskIndex, i] = battery.transform.FindChild("paoguan/youchujiao/gunFire" + i).GetComponent<TweenAlpha>();
                            break;
                        default:
                            break;
                    }
                }
                break;
            // Lightning and bomb batteries register a barrel object that handleSelfFire and
            // handleSomeoneFire hide on every shot.
            case (int)batteryType.Lightning:
                if (_hideBulletPre.ContainsKey(deskIndex))
                {
                    _hideBulletPre[deskIndex] = battery.transform.FindChild("paotong/paoguan/lightning_ball").gameObject;
                }
                else
                {
                    _hideBulletPre.Add(deskIndex, battery.transform.FindChild("paotong/paoguan/lightning_ball").gameObject);
                }
                break;
            case (int)batteryType.bomb:
                if (_hideBulletPre.ContainsKey(deskIndex))
                {
                    _hideBulletPre[deskIndex] = battery.transform.FindChild("paotong/paoguan").gameObject;
                }
                else
                {
                    _hideBulletPre.Add(deskIndex, battery.transform.FindChild("paotong/paoguan").gameObject);
                }
                break;
        }

        // The model takes the muzzle's layer so the same camera renders it. Local position and
        // scale are parsed from ':'-separated strings in the weapon info.
        battery.transform.parent = muzzles[deskIndex];
        battery.transform.localEulerAngles = new Vector3(180, 180, 180);
        battery.layer = muzzles[deskIndex].gameObject.layer;
        battery.transform.localPosition = Util.StrToVector3(Util.GetWeaponInfoById(batteryIndex).BatteryPos, ':');
        battery.transform.localScale = Util.StrToVector3(Util.GetWeaponInfoById(batteryIndex).BatteryScale, ':');

        

        // A special battery on the local seat shows its tween and starts a 30-second timer. The
        // timer is started by name so handleNormalFire can cancel it.
        if (Util.IsSpecialBattery(batteryIndex) && deskIndex == mGameInfo.UserGameInfo.DeskIndex)
        {
            mGameInfo.GameScene.ShowOweSuperWeaponTween();
            _isWaitForSpecialFire = true;
            StartCoroutine("WaitForSpecialFire");
        }
    }
    /// <summary>
    /// If the player has not fired within 30 seconds, the special shot is fired automatically along
    /// the current muzzle angle.
    /// </summary>
    IEnumerator WaitForSpecialFire()
    {
        yield return new WaitForSeconds(30f);
        if (_isWaitForSpecialFire)
        {
            handleNormalFire();
        }
    }
    public void moveBattery(int deskIndex)
    {
        // Slides the muzzle's parent to a fixed local position in 0.5 s at linear speed.
        iTween.MoveTo(muzzles[deskIndex].parent.gameObject,
            iTween.Hash
            ("position", new Vector3(-250.0f, -360.0f, 0.0f),
            "time", 0.5f,
            "easetype", iTween.EaseType.linear,
            "islocal", true));
    }


    /// <summary>
    /// Keeps ids in 0..10000: from 10000 the counter becomes 10001 and wraps to 0.
    /// </summary>
    void plusBulletId()
    {
        mBulletId++;
        if (mBulletId > 10000)
        {
            mBulletId = 0;
        }
    }

    /// <summary>
    /// The first entry uses the given id. For a triple barrel, the other two take the next counter
    /// values and advance the counter. Every entry carries the centre angle, because receivers
    /// spread triple shots themselves in createBullet. paoType stays -1 for ordinary shots.
    /// </summary>
    MinaPaoDan[] createMinaPaoDan(float angel, int bulletId,int paoType =-1)
    {
        MinaPaoDan nMpd = new MinaPaoDan();
        nMpd.fPosition = angel;
        nMpd.paodanid = bulletId;
        nMpd.paoType = paoType;
        if (mGameScene.WeaponType[ownDeskIndex] == (int)batteryType.ziDongPao)
        {
            MinaPaoDan nMpd1 = new MinaPaoDan();
            nMpd1.fPosition = angel;
            nMpd1.paodanid = mBulletId;
            nMpd1.paoType = paoType;
            plusBulletId();
            MinaPaoDan nMpd2 = new MinaPaoDan();
            nMpd2.fPosition = angel;
            nMpd2.paodanid = mBulletId;
            nMpd2.paoType = paoType;
            plusBulletId();
            return new MinaPaoDan[] { nMpd, nMpd1, nMpd2 };
        }
        else
        {
            return new MinaPaoDan[] { nMpd };
        }
    }

    #region 特殊炮台爆炸特效
    public void ShowBombPar(Vector3 bulletPos, int type,int index)
    {
        // Only bomb-prop types get the effect. It spawns effect 2 from the bullet pool at the hit
        // position, shakes the camera, plays the bomb sound and schedules a despawn after 1.5 s.
        if (!Util.IsBombProp(type))
        {
            return;
        }
        float delayTime = 0.0f;
        Transform bombTran = PoolManager.Pools["bulletPool"].Spawn(specialBombParticlePrefab[2]);
        bombTran.eulerAngles = new Vector3(90,0,0);
        Vector3 pos = new Vector3(bulletPos.x, bulletPos.y, bulletPos.z);
        bombTran.transform.position = pos;
        delayTime = 1.5f;
        StartCoroutine(DespawnSpecialBomb(delayTime, type, index,bombTran));
        CameraShake.getInstance().ShakeCamera = true;
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.Bomb, 1f);
    }
    /// <summary>
    /// 延迟关闭
    /// </summary>
    /// <param name="delayTime"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private IEnumerator DespawnSpecialBomb(float delayTime, int type,int index,Transform despawnTrans)
    {
        // Returns the effect to the pool. When the bomb belonged to the local seat, the bomb
        // reward dialog opens.
        yield return new WaitForSeconds(delayTime);
        PoolManager.Pools["bulletPool"].Despawn(despawnTrans);
        if (index == mGameInfo.UserGameInfo.DeskIndex)
        {
            BombRewardUI.Instance.ShowDlg();
        }
    }
    
    #endregion
    /// <summary>
    /// Special battery types are mapped to a prefab index before the prefab is instantiated, and
    /// that index must be inside batteryPrefab.
    /// </summary>
    GameObject GetBatterGO(int type)
    {
        if (Util.IsSpecialBattery(type))
        {
            type = Util.ChangeSpecialBatteryIndex(type);
        }

        return (GameObject)Instantiate(batteryPrefab[type]);
    }
     /// <summary>
     /// Uses the same special-type mapping as GetBatterGO, but for the bullet prefabs.
     /// </summary>
     Transform GetBulletPrefab(int type)
    {
        if (Util.IsSpecialBattery(type))
        {
            type = Util.ChangeSpecialBatteryIndex(type);
        }

        return bulletPrefab[type];
    }
     /// <summary>
     /// Uses the same special-type mapping for the fish-net prefabs.
     /// </summary>
     public Transform GetFishNetPrefab(int type)
     {
         if (Util.IsSpecialBattery(type))
         {
             type = Util.ChangeSpecialBatteryIndex(type);
         }

         return fishNetPrefab[type];
     }
}
