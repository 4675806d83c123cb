/*
 * Runs the four seat cannons of a fish-shooting scene in both the live game state and the guide
 * state (OnGuide): aiming, paying for and spawning bullets, lock-on fire, and battery swaps. Awake
 * and Start map seats to the on-screen muzzle areas, and swap seats 0↔2 and 1↔3 when the local
 * seat is 2 or 3. Touches on the back collider aim the local muzzle with caculateBatteryDirection.
 * Shots go through handleNormalFire, then handleSelfFire or handleSelfFireGuide, then createBullet
 * and spawnBullet; in the live game a fire message is also sent. Coroutines share isLockFire,
 * lockFishId, fireDeltaTime and mBulletId, and a seat's setBattery call must come before its fire
 * animations can run.
 */
using sg.gf.mina.Entity;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MileZa.Net;


public class GuideBulletManager : MonoSingleton<GuideBulletManager>
{
    /// <summary>
    /// Inspector value copied into ownDeskIndex in Awake; 2 or 3 marks a seat on the far side,
    /// which flips the fish display and the camera.
    /// </summary>
    public int tempownDeskIndex;

    /// <summary>
    /// Set in Start from gameScene.Instance. isBulletEnough and caculateBulletStartPos treat a null
    /// value as the guide setup, where GuideScene supplies the weapon types.
    /// </summary>
    private gameScene mGameScene;
    public Material[] sceneMaterials;
    public GameObject[] batteryPrefab;
    public Transform[] bulletPrefab;
    public Transform[] fishNetPrefab;
    public Transform[] specialBombParticlePrefab;//特殊炸弹的粒子预设
    /// <summary>
    /// Shared game state; CurrentProp is a bit set that the code tests with &amp; against
    /// gameConfig.BuffType flags such as MiniGun, LockFire and FireRate.
    /// </summary>
    private gameInfo mGameInfo = gameInfo.getInstance();
    /// <summary>
    /// Indexed by seat 0-3, like muzzles and gunAnimators; after the swap in Start, entry i is the
    /// area that seat i is drawn in.
    /// </summary>
    private lockBarObject[] lockBars = new lockBarObject[4];
    private Transform[] muzzles = new Transform[4];
    /// <summary>
    /// Filled per seat by setBattery; a null entry makes handleSomeoneFire ignore that seat's
    /// shots.
    /// </summary>
    private Animator[] gunAnimators = new Animator[4];
    public Camera mainCamera;
    public Camera uiCamera;
    public Camera GuideCamera;
    private bool[] isRePlay = new bool[4];
    private GameObject bg;
    /// <summary>
    /// True while the local seat holds a lock target; setLockFish and changeLockFish set it, the
    /// end of lockFire clears it, and while it is set touches no longer aim the muzzle by hand.
    /// </summary>
    public bool isLockFire = false;
    private bool _isWaitForSpecialFire = false; //是否正在等待特殊炮台的射击状态
    /// <summary>
    /// Set by handleNormalFire when it uses up a pending special shot, cleared by
    /// DespawnSpecialBomb for the local seat; while set, clickBackCollider ignores taps.
    /// </summary>
    private bool _isSuperWeaponFiring = false;  //是否正在发射特殊武器
    /// <summary>
    /// Counts frames in Update and wraps back to 0, so it stays in 0..99999.
    /// </summary>
    public int currentFrame = 0;
    public int tempWeaponValue = 10;
    public int tempCoin = 10000;
    public int tempDiamond = 10000;
    /// <summary>
    /// tempMiniGunValue and tempCurrentGunValue seed currentMinGunValue and currentGunValue in
    /// Awake.
    /// </summary>
    public int tempMiniGunValue = 5;
    public int tempCurrentGunValue = 10;
    public byte nextBulletColliderType = 0;//传出碰撞类型
    /// <summary>
    /// Up to three muzzle-flash tweens per seat: slot 0 for single-barrel batteries, all three for
    /// battery 4; null slots are skipped when flashing.
    /// </summary>
    private TweenAlpha[,] gunFireTa = new TweenAlpha[4, 3];
    /// <summary>
    /// Per seat, an object on a Lightning or bomb battery, stored by setBattery and hidden after
    /// each shot from that seat.
    /// </summary>
    private Dictionary<int, GameObject> _hideBulletPre = new Dictionary<int, GameObject>();//需要隐藏的子弹预设

    private byte ownDeskIndex;
    /// <summary>
    /// Locked fish id per seat, -1 for none; Update turns every seat with a live lock toward its
    /// fish each frame.
    /// </summary>
    private int[] lockFishId = new int[4];
    /// <summary>
    /// Seconds since the local seat last fired. It starts at 1 so the first tap can fire, is reset
    /// to 0 by each paid shot, and is compared with 1/fireRate.
    /// </summary>
    private float fireDeltaTime = 1.0f;
    /// <summary>
    /// Coin value of one bullet; ziDongPao batteries cost three times this per shot because they
    /// fire three bullets.
    /// </summary>
    private int currentGunValue;
    /// <summary>
    /// Lowest bullet value, used as the threshold before falling back to a cheaper table value.
    /// </summary>
    private int currentMinGunValue;
    private bool isPressBg;
    private float pressTime;
    /// <summary>
    /// Id for the next local bullet; plusBulletId wraps it to 0 after 10000.
    /// </summary>
    private int mBulletId = 0;
    /// <summary>
    /// True once the lockFire loop has started and until it exits; changeLockFish reads it to avoid
    /// starting a second lockFire.
    /// </summary>
    bool lockAutoFireRunning = false;
    bool nowAutoFireStatue = false;


    /// <summary>
    /// Hold-to-fire state: tempAutoFireStartFlag keeps one press from starting tempAutoFire twice,
    /// tempAutoFireFlag is that coroutine's loop condition, and releaseBackCollider clears both.
    /// </summary>
    bool tempAutoFireFlag = false;
    bool tempAutoFireStartFlag = false;
    /// <summary>
    /// Returns the array itself, so callers see the seat-swapped entries and can change them.
    /// </summary>
    public lockBarObject[] LockBars
    {
        get { return lockBars; }
    }

    public Transform[] Muzzles
    {
        get { return muzzles; }
    }

    public int[] LockFishId
    {
        get { return lockFishId; }
    }

    /// <summary>
    /// Write-only; other classes push the chosen bullet value in here.
    /// </summary>
    public int CurrentGunValue
    {
        set { currentGunValue = value; }
    }

    public int CurrentMinGunValue
    {
        set { currentMinGunValue = value; }
    }

    /// <summary>
    /// The id the next bullet will get, not the last id used.
    /// </summary>
    public int BulletId
    {
        get { return mBulletId; }
    }
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        currentFrame = 0;
        nextBulletColliderType = 0;
        // The seat index is kept as a byte because it indexes the seat arrays and is passed as a
        // byte to createBullet and spawnBullet.
        ownDeskIndex = (byte)tempownDeskIndex;
        currentMinGunValue = tempMiniGunValue;
        currentGunValue = tempCurrentGunValue;
        // fishObject.isReverse is a static flag, so this choice applies to every fish: seats 2 and
        // 3 see the pond turned round.
        if (ownDeskIndex > 1)
        {
            fishObject.isReverse = true;
        }
        else
        {
            fishObject.isReverse = false;
        }
    }

    void Start()
    {
        mGameScene = gameScene.Instance;
        // Scene objects are found by name; if one is missing, the GetComponent call on the null
        // result throws.
        uiCamera = GameObject.Find("UIGame2/Camera").GetComponent<Camera>();
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        GuideCamera = GameObject.Find("GuideCameras").GetComponent<Camera>();
        bg = uiCamera.transform.FindChild("backCollider").gameObject;
        // Each UI area i holds a muzzle with a lockBar child; every seat starts with no lock (-1).
        for (int i = 0; i < 4; i++)
        {
            muzzles[i] = uiCamera.transform.FindChild("area" + i + "/muzzle");
            lockBars[i] = muzzles[i].transform.FindChild("lockBar").GetComponent<lockBarObject>();
            lockFishId[i] = -1;
        }

        // For a local seat of 2 or 3, swapping the entries lets the local seat use a near-side
        // area. The main camera is turned 180 degrees around the vertical axis, and the plane and
        // bubble are set so the scene matches the flipped view.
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

    void Update()
    {
        // Grows without limit between shots; only the comparison with the fire interval matters.
        fireDeltaTime += Time.deltaTime;
        if (isPressBg)
        {
            // A MiniGun buff or a special battery ends the hold at once, because autoFire or the
            // special shot handles firing then.
            if ((mGameInfo.CurrentProp & gameConfig.BuffType.MiniGun) != 0 ||
                Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
            {
                releaseBackCollider();
            }
            else
            {
                pressTime += Time.deltaTime;
                // The interval is 1/rate: a fireRate of 4 gives 0.25 s, and the FireRate buff adds
                // 1, so 5 gives 0.2 s.
                float caculateRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                if ((mGameInfo.CurrentProp & gameConfig.BuffType.FireRate) != 0)
                {
                    caculateRate++;
                }
                // Once the press has lasted one interval it becomes continuous fire, and
                // tempAutoFire starts only on the first such frame of the press.
                if (pressTime >= (1.0f / caculateRate))
                {
                    if (!tempAutoFireStartFlag)
                    {
                        tempAutoFireStartFlag = true;
                        tempAutoFireFlag = true;
                        StartCoroutine(tempAutoFire());
                    }
                }
                // The muzzle follows the pointer only when no lock is held or buffed.
                if (!isLockFire && ((mGameInfo.CurrentProp & gameConfig.BuffType.LockFire)) == 0)
                {
                    muzzles[ownDeskIndex].transform.localEulerAngles
                        = new Vector3(0, 0, caculateBatteryDirection(Input.mousePosition, ownDeskIndex));
                }
            }
        }
        // The old value is compared before the increment, so the frame that reaches 99999 is set
        // back to 0 right away.
        if (currentFrame++ == 99999)
        {
            currentFrame = 0;
        }


        // Locked fish are tracked at their collider centre projected through the main camera; a
        // lock whose fish has left fishTable keeps its id but is skipped.
        if (fishManager.Instance != null)
        {
            Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;
            for (int i = 0; i < 4; i++)
            {
                if (lockFishId[i] > -1 && fishTable.ContainsKey(lockFishId[i]))
                {
                    Vector3 worldPos = fishTable[lockFishId[i]].transform.collider.bounds.center;
                    Vector2 screenPos = mainCamera.WorldToScreenPoint(worldPos);
                    float angel = caculateBatteryDirection(screenPos, i);
                    muzzles[i].transform.localEulerAngles = new Vector3(0, 0, angel);

                }
            }
        }


    }

    /// <summary>
    /// Presses are ignored while the MiniGun buff runs autoFire.
    /// </summary>
    public void pressBackCollider()
    {
        if ((mGameInfo.CurrentProp & gameConfig.BuffType.MiniGun) != 0)
        {
            return;
        }
        nowAutoFireStatue = false;
        if ((mGameInfo.CurrentProp & gameConfig.BuffType.MiniGun) == 0) { nowAutoFireStatue = true; }

        // Update reads isPressBg to grow pressTime and start hold fire; the muzzle also turns at
        // once toward the touch.
        isPressBg = true;
        if (!isLockFire && (mGameInfo.CurrentProp & gameConfig.BuffType.LockFire) == 0)
        {
            muzzles[ownDeskIndex].transform.localEulerAngles
                     = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
        }
    }

    /// <summary>
    /// True while autoFire runs; it keeps the prop from starting a second loop, and it makes
    /// clickBackCollider only aim.
    /// </summary>
    bool isAutoFire = false;
    /// <summary>
    /// Use MiniGun prop
    /// </summary>
    public void useAutoFireProp()
    {
        // The MiniGun loop starts only when no lock is held, because lock fire and autoFire would
        // both shoot.
        if (!isLockFire && !isAutoFire)
        {
            isAutoFire = true;
            StartCoroutine(autoFire());
        }
    }

    /// <summary>
    /// Clearing tempAutoFireFlag ends tempAutoFire at its next wake-up, not at once.
    /// </summary>
    public void releaseBackCollider()
    {
        isPressBg = false;
        pressTime = 0;
        tempAutoFireFlag = false;
        tempAutoFireStartFlag = false;
    }

    /// <summary>
    /// Dragging only re-aims while a press is active, and only when no lock is held.
    /// </summary>
    public void dragBackCollider(GameObject go, Vector2 delta)
    {
        if (isPressBg)
        {
            if (!isLockFire && (mGameInfo.CurrentProp & gameConfig.BuffType.LockFire) == 0)
            {
                muzzles[ownDeskIndex].transform.localEulerAngles
                    = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
            }

        }
    }
    /// <summary>
    /// Fires at whatever angle the muzzle holds, once per interval, while MiniGun is on, no lock is
    /// active and coins cover a shot; then it resets the hold state. If coins fell below one bullet
    /// value, it switches the scene's auto-fire toggle off.
    /// </summary>
    private IEnumerator autoFire()
    {
        gameScene.Instance.hideButtonBar();
        while ((mGameInfo.CurrentProp & gameConfig.BuffType.MiniGun) != 0 && !isLockFire
              && ((mGameInfo.CurrentProp & gameConfig.BuffType.LockFire) == 0) && isBulletEnough())
        {

            handleNormalFire();
            float caculateRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if ((mGameInfo.CurrentProp & gameConfig.BuffType.FireRate) != 0)
            {
                caculateRate++;
            }
            yield return new WaitForSeconds(1.0f / caculateRate);
        }
        isPressBg = false;
        isAutoFire = false;
        pressTime = 0;
        if (mGameInfo.GameScene.currentDisplayCoinCount < currentGunValue)
        {
            mGameInfo.GameScene.toggelAutoFire(false);
        }
    }

    /// <summary>
    /// Returns true when there is no live game scene (the guide setup). Otherwise ziDongPao needs
    /// three bullet values: with currentGunValue 10, 30 displayed coins are needed. The test uses
    /// mGameInfo.CurrentBatteryType, not the seat's weapon.
    /// </summary>
    private bool isBulletEnough()
    {
        if (mGameScene == null)
        {
            return true;
        }
        if (mGameInfo.CurrentBatteryType != (int)gameConfig.batteryType.ziDongPao)
        {
            return mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue;
        }
        else
        {
            return mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue * 3;
        }
    }

    /// <summary>
    /// Hold-fire loop. A round with too few coins still waits one interval, so fire resumes when
    /// coins arrive; under the LockFire buff each round shoots at the locked fish instead of the
    /// aimed angle.
    /// </summary>
    private IEnumerator tempAutoFire()
    {
        MonoSingleton<GuideScene>.Instance.hideButtonBar();
        while (tempAutoFireFlag)
        {
            if (isBulletEnough())
            {
                if ((mGameInfo.CurrentProp & gameConfig.BuffType.LockFire) != 0)
                {
                    normalLockFire();
                }
                else
                {
                    handleNormalFire();
                }
            }
            float caculateRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if ((mGameInfo.CurrentProp & gameConfig.BuffType.FireRate) != 0)
            {
                caculateRate++;
            }
            yield return new WaitForSeconds(1.0f / caculateRate);
        }
    }
    /// <summary>
    /// Acts only in the guide state. It checks the coins shown by GuideScene (three bullet values
    /// for ziDongPao) and opens the coin shop when they are short.
    /// </summary>
    public void clickBackCollider()
    {
        if (_isSuperWeaponFiring) { return; }
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
        {
            MonoSingleton<GuideScene>.Instance.hideButtonBar();
            if ((MonoSingleton<GuideScene>.Instance.currentDisplayCoinCount >= currentGunValue
                        && MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex] != (int)gameConfig.batteryType.ziDongPao)
                || (MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex] == (int)gameConfig.batteryType.ziDongPao
                        && MonoSingleton<GuideScene>.Instance.currentDisplayCoinCount >= currentGunValue * 3))
            {
                // With the LockFire buff a tap picks a target; otherwise it aims, and fires only
                // if at least one fire interval has passed since the last shot.
                if ((mGameInfo.CurrentProp & gameConfig.BuffType.LockFire) != 0)
                {
                    setLockFish();
                }
                else if (!isAutoFire)
                {
                    muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));

                    float caculateRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                    if ((mGameInfo.CurrentProp & gameConfig.BuffType.FireRate) != 0)
                    {
                        caculateRate++;
                    }
                    if (fireDeltaTime > (1.0f / caculateRate))
                    {
                        handleNormalFire();
                    }
                }
                else
                {
                    muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
                }
            }
            else
            {
                Panel_Shop.Instance.Show(emShopTab.em_Shop_Coin);
            }
        }
    }

    /// <summary>
    /// Casts a ray from the touch through GuideCamera, 820 units long and limited to its culling
    /// mask. The first returned hit that is a fish, or a hit collider of one, with a lockable type
    /// and on screen is locked, and the loop stops there. If nothing is hit, it fires at the
    /// current lock instead.
    /// </summary>
    public void setLockFish()
    {
        Vector3 touchPos = UICamera.currentTouch.pos;
        RaycastHit[] hits;
        Ray ray = GuideCamera.ScreenPointToRay(touchPos);
        hits = Physics.RaycastAll(ray, 820, GuideCamera.cullingMask);
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.GetComponent<fishObject>() != null
                || hits[i].collider.GetComponent<FishHitCollider>() != null)
                {
                    Vector3 sPos = mainCamera.WorldToScreenPoint(hits[i].collider.bounds.center);

                    fishObject fO = hits[i].collider.GetComponent<fishObject>();
                    if (fO == null)
                    {
                        // Child hit colliders point back to their fish through fishO.
                        fO = hits[i].collider.GetComponent<FishHitCollider>().fishO;
                    }
                    if (IsCanLock(fO.Type) && mGameInfo.isFishInScreen(sPos))
                    {

                        int fId = fO.Id;
                        // When a lock is already held, the target switches: the old fish's lock
                        // flag is released, the new one set, and the running lockFire loop picks
                        // up the new id on its next round.
                        if (isLockFire)
                        {
                            int lfId = lockFishId[ownDeskIndex];
                            lockFishId[ownDeskIndex] = fId;
                            fishManager.Instance.toggleLockBar(ownDeskIndex, fId, 0);
                            fishManager.Instance.hanleLockFish(ownDeskIndex, lfId, (int)gameConfig.LockFlagType.ReleaseFlag);
                            fishManager.Instance.hanleLockFish(ownDeskIndex, fId, (int)gameConfig.LockFlagType.SetFlag);
                            // In the guide, the first switch replaces the change-fish tip with the
                            // kill-fish tip and masks the screen for the shot.
                            if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide
                                && !MonoSingleton<GuidePanelUI>.Instance.KillFishTips.activeSelf)
                            {
                                MonoSingleton<GuidePanelUI>.Instance.ChangFishTips.SetActive(false);
                                MonoSingleton<GuidePanelUI>.Instance.KillFishTips.SetActive(true);
                                MonoSingleton<GuidePanelUI>.Instance.SetMaskOnShot();
                            }
                            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(sPos, ownDeskIndex));
                        }
                        else
                        {
                            fishManager.Instance.hanleLockFish(ownDeskIndex, fId, (int)gameConfig.LockFlagType.SetFlag);
                            fishManager.Instance.toggleLockBar(ownDeskIndex, fId, 0);
                            lockFishId[ownDeskIndex] = fId;
                            isLockFire = true;
                            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(sPos, ownDeskIndex));
                            StartCoroutine(lockFire());
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            normalLockFire();
        }


    }


    /// <summary>
    /// Type value 0 and the two named types can never be locked.
    /// </summary>
    public bool IsCanLock(gameConfig.FishType type)
    {
        if ((int)type == 0 || type == gameConfig.FishType.little_01_xueyu || type == gameConfig.FishType.special_21_partBomb)
            return false;
        else return true;
    }


    /// <summary>
    /// Asks fishManager for the next fish to lock, based on id, and returns false if there is none.
    /// Otherwise it locks that fish, aims at it, and starts lockFire only if the loop is not
    /// already running.
    /// </summary>
    public bool changeLockFish(int id)
    {
        Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;
        fishObject nextFish = fishManager.Instance.findLockNeedFish(id);
        if (nextFish != null)
        {
            int nextLockId = nextFish.Id;
            // Indexes fishTable directly, so the fish returned by findLockNeedFish must be in the
            // table.
            Vector3 worldPos = fishTable[nextLockId].transform.collider.bounds.center;
            Vector2 screenPos = mainCamera.WorldToScreenPoint(worldPos);
            if (!isLockFire)
            {
                isLockFire = true;
            }
            lockFishId[ownDeskIndex] = nextLockId;
            fishManager.Instance.toggleLockBar(ownDeskIndex, nextLockId, 0);
            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(screenPos, ownDeskIndex));

            if (!lockAutoFireRunning)
            {
                StartCoroutine(lockFire());
            }
            fishManager.Instance.hanleLockFish(ownDeskIndex, nextLockId, (int)gameConfig.LockFlagType.SetFlag);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Replays another seat's shot. Seats with no battery yet (no animator) are skipped. Remote
    /// bullets get id -1 because their ids come from the sender.
    /// </summary>
    public void handleSomeoneFire(MsgEntityFapaoOther fireInfo)
    {
        if (gunAnimators[fireInfo.zuoweihao] == null)
        {
            return;
        }
        // For a lock shot the muzzle's own angle is used, which Update keeps pointed at that
        // seat's locked fish; otherwise the angle of the first paodan sets the muzzle.
        if (fireInfo.lockfish == 1)
        {
            createBullet(muzzles[fireInfo.zuoweihao].transform.localEulerAngles.z, fireInfo.zuoweihao, fireInfo.paovalue, true, -1);
        }
        else
        {
            muzzles[fireInfo.zuoweihao].transform.localEulerAngles = new Vector3(0, 0, fireInfo.paodans[0].fPosition);
            createBullet(fireInfo.paodans[0].fPosition, fireInfo.zuoweihao, fireInfo.paovalue, false, -1);
        }
        // The animation coroutine is started by name so StopCoroutine with the same string can cut
        // off that seat's running animation before it restarts.
        StopCoroutine("fireAnimation_" + fireInfo.zuoweihao);
        StartCoroutine("fireAnimation_" + fireInfo.zuoweihao);
        if (_hideBulletPre.ContainsKey(fireInfo.zuoweihao) &&
                _hideBulletPre[fireInfo.zuoweihao] != null)
        {
            _hideBulletPre[fireInfo.zuoweihao].SetActive(false);
        }
    }

    /// <summary>
    /// If a special shot was pending, firing now uses it up: the 30-second WaitForSpecialFire timer
    /// is stopped and taps are blocked until the bomb effect despawns.
    /// </summary>
    public void handleNormalFire()
    {
             
        if (_isWaitForSpecialFire)
        {
            _isWaitForSpecialFire = false;
            _isSuperWeaponFiring = true;
            StopCoroutine("WaitForSpecialFire");
        }

      
        // Fires along the muzzle's current angle; the game state picks the guide path or the paid
        // path.
        float angel = muzzles[ownDeskIndex].transform.localEulerAngles.z;
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
        {
            handleSelfFireGuide(angel);
        }
        else
        {
            handleSelfFire(angel);
        }
    }

    /// <summary>
    /// Picks the bullet value against GuideScene's shown coins without charging coins, then spawns,
    /// animates and sounds the shot; returns false when coins are too low. If the table scan finds
    /// no value, currentCoinCount keeps its starting 10.
    /// </summary>
    public bool handleSelfFireGuide(float angel, bool isLock = false)
    {
        int currentCoinCount = 10;
        int neecCoinCount;
        if (MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex] == (int)gameConfig.batteryType.ziDongPao)
        {
            neecCoinCount = currentGunValue * 3;
        }
        else
        {
            neecCoinCount = currentGunValue;
        }
    
        // A special battery shot is free, so its value is 0.
        if (Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            currentCoinCount = 0;
        }
        else if (MonoSingleton<GuideScene>.Instance.currentDisplayCoinCount >= neecCoinCount)
        {
            currentCoinCount = currentGunValue;
        }
        else if (MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex] == (int)gameConfig.batteryType.ziDongPao)
        {
            if (MonoSingleton<GuideScene>.Instance.currentDisplayCoinCount >= currentMinGunValue * 3)
            {
                for (int i = 11; i >= 0; i--)
                {
                    if ((gameConfig.GameData.WeaponGunValue[MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex], i]) * 3 <= MonoSingleton<GuideScene>.Instance.currentDisplayCoinCount)
                    {
                        currentCoinCount = gameConfig.GameData.WeaponGunValue[MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex], i];
                        break;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        else if (MonoSingleton<GuideScene>.Instance.currentDisplayCoinCount >= currentMinGunValue)
        {
            for (int i = 11; i >= 0; i--)
            {
                if (gameConfig.GameData.WeaponGunValue[MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex], i] <= MonoSingleton<GuideScene>.Instance.currentDisplayCoinCount)
                {
                    currentCoinCount = gameConfig.GameData.WeaponGunValue[MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex], i];
                    break;
                }
            }
        }
        else
        {
            return false;
        }
        long needCoinCount = MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex] == (int)gameConfig.batteryType.ziDongPao ? 3 * currentCoinCount : currentCoinCount;
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame
            && mGameInfo.UserSelf.CoinCount < needCoinCount)
        {//新手引导过程的金币消耗需要从UI面板那里去处理
            return false;
        }
        StopCoroutine("fireAnimation_" + ownDeskIndex);
        StartCoroutine("fireAnimation_" + ownDeskIndex);
        fireDeltaTime = 0f;
        // temp is the id of the first bullet of the shot; createBullet numbers spread bullets
        // temp, temp+1, temp+2.
        int temp = mBulletId;
        plusBulletId();
        createBullet(angel, ownDeskIndex, currentCoinCount, isLock, temp);
        if (Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            currentCoinCount = 0;
            MinaPaoDan[] paoDans = createMinaPaoDan(angel, temp, mGameInfo.CurrentSpecialBatteryType);
        }
        // Hides the bullet object held on the special battery once it has been shot.
        if (_hideBulletPre.ContainsKey(ownDeskIndex) &&
            _hideBulletPre[ownDeskIndex] != null)
        {
            _hideBulletPre[ownDeskIndex].SetActive(false);
        }
        soundManager.Instance.playFireSound(MonoSingleton<GuideScene>.Instance.WeaponType[ownDeskIndex]);
        return true;

    }

    /// <summary>
    /// Same value choice as handleSelfFireGuide, but against the live scene. It also charges
    /// UserSelf.CoinCount, updates the seat's coin display and sends the shot to the server; it
    /// returns false without firing when the real coin count cannot pay.
    /// </summary>
    public bool handleSelfFire(float angel, bool isLock = false)
    {
        int currentCoinCount = 0;
        int neecCoinCount;
        if (mGameScene.WeaponType[ownDeskIndex] == (int)gameConfig.batteryType.ziDongPao)
        {
            neecCoinCount = currentGunValue * 3;
        }
        else
        {
            neecCoinCount = currentGunValue;
        }


        if (Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            currentCoinCount = 0;
        }
        else if (mGameInfo.GameScene.currentDisplayCoinCount >= neecCoinCount)
        {
            currentCoinCount = currentGunValue;
        }
        else if (mGameScene.WeaponType[ownDeskIndex] == (int)gameConfig.batteryType.ziDongPao)
        {
            if (mGameInfo.GameScene.currentDisplayCoinCount >= currentMinGunValue * 3)
            {
                for (int i = 11; i >= 0; i--)
                {
                    if ((gameConfig.GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], i]) * 3 <= mGameInfo.GameScene.currentDisplayCoinCount)
                    {
                        currentCoinCount = gameConfig.GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], i];
                        break;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        else if (mGameInfo.GameScene.currentDisplayCoinCount >= currentMinGunValue)
        {
            for (int i = 11; i >= 0; i--)
            {
                if (gameConfig.GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], i] <= mGameInfo.GameScene.currentDisplayCoinCount)
                {
                    currentCoinCount = gameConfig.GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], i];
                    break;
                }
            }
        }
        else
        {
            return false;
        }
        long needCoinCount = mGameScene.WeaponType[ownDeskIndex] == (int)gameConfig.batteryType.ziDongPao ? 3 * currentCoinCount : currentCoinCount;
        // The shown count chose the value, but the stored coin count must still cover the full
        // cost, three times the value for ziDongPao.
        if (mGameInfo.UserSelf.CoinCount < needCoinCount)
        {
            return false;
        }
        StopCoroutine("fireAnimation_" + ownDeskIndex);
        StartCoroutine("fireAnimation_" + ownDeskIndex);
        fireDeltaTime = 0f;
        // The charge comes before the bullet spawns, and the display is updated with the negative
        // change.
        mGameInfo.UserSelf.CoinCount -= needCoinCount;
        mGameInfo.GameScene.updateUserInfo(ownDeskIndex, gameConfig.userInfoChangeType.CoinChanged, -needCoinCount);
        // For ziDongPao, plusBulletId here and the two calls inside createMinaPaoDan advance
        // mBulletId by three. Example: temp 7 gives paodan ids 7, 8, 9, matching the spawned
        // bullets.
        int temp = mBulletId;
        plusBulletId();
        createBullet(angel, ownDeskIndex, currentCoinCount, isLock, temp);
        // Special shots are sent with value 0 and their battery type; normal shots send the chosen
        // value with paoType -1.
        if (Util.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            currentCoinCount = 0;
            MinaPaoDan[] paoDans = createMinaPaoDan(angel, temp, mGameInfo.CurrentSpecialBatteryType);
            NetMgr.GetSingletonPtr().SendFaPao(this.mGameInfo.UserGameInfo.TableId, ownDeskIndex, 0, (byte)paoDans.Length, paoDans, isLock ? 1 : 0);
        }
        else
        {
            var minaPaoDans = createMinaPaoDan(angel, temp, -1);
            MileZa.Net.NetMgr.GetSingletonPtr().SendFaPao(this.mGameInfo.UserGameInfo.TableId, ownDeskIndex,
             currentCoinCount, (byte)minaPaoDans.Length, minaPaoDans, isLock ? 1 : 0);
        }
        if (_hideBulletPre.ContainsKey(ownDeskIndex) &&
            _hideBulletPre[ownDeskIndex] != null)
        {
            _hideBulletPre[ownDeskIndex].SetActive(false);
        }
        soundManager.Instance.playFireSound(mGameScene.WeaponType[ownDeskIndex]);
        return true;

    }

    /// <summary>
    /// Offsets come from the weapon's BulletRelativeMuzzlePos in muzzle space: the centre bullet
    /// (index 1) at (0, r), the side bullets at (∓40, r−10). The UI point goes to the screen
    /// through uiCamera, then into the world 20 units in front of the main camera, so bullets start
    /// under the drawn muzzle.
    /// </summary>
    private Vector3 caculateBulletStartPos(byte deskIndex, int bulletIndex)
    {
        Vector3 posVec;
        float relativeValue = 0;
        if (mGameScene == null)
        {
            relativeValue = Util.GetWeaponInfoById(MonoSingleton<GuideScene>.Instance.WeaponType[deskIndex]).BulletRelativeMuzzlePos;
        }
        else
        {
            relativeValue = Util.GetWeaponInfoById(mGameScene.WeaponType[deskIndex]).BulletRelativeMuzzlePos;
        }
        if (bulletIndex == 1)
        {
            posVec = muzzles[deskIndex].transform.TransformPoint(new Vector3(0, relativeValue, 0)); ;
        }
        else if (bulletIndex == 0)
        {
            posVec = muzzles[deskIndex].transform.TransformPoint(new Vector3(-40, relativeValue - 10, 0));
        }
        else
        {
            posVec = muzzles[deskIndex].transform.TransformPoint(new Vector3(40, relativeValue - 10, 0));
        }
        Vector3 screenPoint = uiCamera.WorldToScreenPoint(posVec);
        return mainCamera.ScreenToWorldPoint(screenPoint + Vector3.forward * 20);

    }

    /// <summary>
    /// Returns the muzzle's z angle in degrees, clamped to [-90, 90]: it takes the arctangent of
    /// dx/dy between the touch and the muzzle's screen point, then corrects the side. Example:
    /// touch 100 right and 100 above a bottom muzzle gives atan(1)=45, negated to -45.
    /// </summary>
    public float caculateBatteryDirection(Vector3 touchPos, int deskIndex)
    {
        Vector3 muzzlePos = UICamera.currentCamera.WorldToScreenPoint(muzzles[deskIndex].transform.position);

        float tanValue = (touchPos.x - muzzlePos.x) / (touchPos.y - muzzlePos.y);
        float arctanValue = Mathf.Atan(tanValue);
        float angle = arctanValue * 180 / 3.14159f;

        // Negating makes a touch to the right of the muzzle give a negative angle and one to the
        // left a positive angle.
        angle = -angle;		//180度一下，取相反数,不知道为什么

        //---------------------确定朝向-----------------
        if (ownDeskIndex <= 1)
        {
            // Example: touch 100 left and 100 below a near muzzle gives tan 1, so -45, then +180 =
            // 135, clamped to 90 below.
            if (deskIndex <= 1 && touchPos.y < muzzlePos.y)
            {
                if (touchPos.x < muzzlePos.x)
                {
                    angle += 180;
                }
                else
                {
                    angle -= 180;
                }
            }
            else if (deskIndex > 1 && touchPos.y > muzzlePos.y)
            {
                if (touchPos.x < muzzlePos.x)
                {
                    angle -= 180;
                }
                else
                {
                    angle += 180;
                }
            }
        }
        else
        {
            if (deskIndex > 1 && touchPos.y < muzzlePos.y)
            {
                if (touchPos.x < muzzlePos.x)
                {
                    angle += 180;
                }
                else
                {
                    angle -= 180;
                }
            }
            else if (deskIndex <= 1 && touchPos.y > muzzlePos.y)
            {
                if (touchPos.x < muzzlePos.x)
                {
                    angle -= 180;
                }
                else
                {
                    angle += 180;
                }
            }
        }
        //----------------限制角度------------------
        if (angle >= 90)
        {
            angle = 90;
        }
        else if (angle <= -90)
        {
            angle = -90;
        }

        return angle;
    }


    /// <summary>
    /// ziDongPao fires three bullets fanned 10 degrees apart: with angle 30, bullets 0, 1, 2 get
    /// 40, 30, 20 and start at the left, centre and right positions. The weapon type comes from
    /// GuideScene in the guide state and from the live scene otherwise.
    /// </summary>
    private void createBullet(float angel, byte deskIndex, int value, bool isLock, int bulletId)
    {
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
        {
            if (MonoSingleton<GuideScene>.Instance.WeaponType[deskIndex] == (int)gameConfig.batteryType.ziDongPao)
            {
                for (int i = 0; i < 3; i++)
                {
                    float tAngel = angel + (1 - i) * 10;
                    spawnBullet(tAngel, deskIndex, value, isLock, bulletId + i, i, -1, -1, -1);
                }
            }
            else
            {
                spawnBullet(angel, deskIndex, value, isLock, bulletId, 1, -1, -1, -1);
            }
        }
        else
        {
            if (mGameScene.WeaponType[deskIndex] == (int)gameConfig.batteryType.ziDongPao)
            {
                for (int i = 0; i < 3; i++)
                {
                    float tAngel = angel + (1 - i) * 10;
                    spawnBullet(tAngel, deskIndex, value, isLock, bulletId + i, i);
                }
            }
            else
            {
                spawnBullet(angel, deskIndex, value, isLock, bulletId, 1);
            }
        }

    }

    /// <summary>
    /// Takes a bullet from the bulletPool pool. battleIndex is fixed at 0, so the prefab and base
    /// speed are those of weapon 0. The direction is world forward turned by -angle about the y
    /// axis; seats 2 and 3 reverse it and turn the sprite 180 degrees. The seat's locked fish id
    /// goes to the bullet along with the lock flag.
    /// </summary>
    private void spawnBullet(float angel, byte deskIndex, int value, bool isLock, int bulletId, int bulletIndex = 1, int ItemId = -1
        , float bombSpeed = -1, float disTime = -1)
    {
        #region 子弹预设池加载子弹
        var rotation = new Quaternion();
        Vector3 direction = Vector3.forward;
        int battleIndex = 0;
        Transform bullet = PathologicalGames.PoolManager.Pools["bulletPool"].
                           Spawn(GetBulletPrefab(battleIndex));

        bullet.localEulerAngles = new Vector3(90, 0, angel);
        if (deskIndex > 1)
        {
            direction = -direction;
            bullet.localEulerAngles = new Vector3(90, 0, angel + 180);
        }
        rotation.eulerAngles = new Vector3(0, -angel, 0);
        direction = rotation * direction;
        bullet.position = caculateBulletStartPos(deskIndex, bulletIndex);
        float bulletSpeed = Util.GetWeaponInfoById(battleIndex).BulletBaseSpeed;
        bullet.GetComponent<bulletObject>().init(direction.normalized, bulletSpeed, value, deskIndex, isLock, lockFishId[deskIndex], battleIndex, bulletId, disTime);
        #endregion

    }
    /// <summary>
    /// Flashes the muzzle: each flash tween jumps to alpha 0 and fades in over 0.1 s, and
    /// gunFireAnimation fades it out after 0.1 s. The fapao state is replayed from time 0, and
    /// Update(0) makes the next read of the state info see it at once.
    /// </summary>
    private void resetFireAnimationToBegin(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            TweenAlpha ta = gunFireTa[index, i];
            if (ta != null)
            {
                ta.alpha = 0.0f;
                TweenAlpha.Begin(ta.gameObject, 0.1f, 1.0f);
            }
        }
        StartCoroutine(gunFireAnimation(index));
        if (gunAnimators[index] != null)
        {
            gunAnimators[index].Play(Animator.StringToHash("Base Layer.fapao"), 0, 0);
            //立刻更新状态机
            gunAnimators[index].Update(0);
        }
    }

    /// <summary>
    /// Runs 0.1 s after the flash starts, when the fade-in has ended, and fades each flash out over
    /// another 0.1 s.
    /// </summary>
    private IEnumerator gunFireAnimation(int index)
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

    /// <summary>
    /// Seat 0's fire animation; one coroutine per seat exists so each can be stopped and restarted
    /// by name on its own. It waits until the fapao state's normalizedTime reaches 1 and then plays
    /// the wait state.
    /// </summary>
    private IEnumerator fireAnimation_0()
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
    /// Seat 1's copy of fireAnimation_0.
    /// </summary>
    private IEnumerator fireAnimation_1()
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
    /// Seat 2's copy of fireAnimation_0.
    /// </summary>
    private IEnumerator fireAnimation_2()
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
    /// Seat 3's copy of fireAnimation_0.
    /// </summary>
    private IEnumerator fireAnimation_3()
    {
        int index = 3;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));
    }

    /// <summary>
    /// A leaving seat drops its lock, so Update stops aiming it, and its fire animation is cut off.
    /// </summary>
    public void handleSomeoneQuit(int index)
    {
        lockFishId[index] = -1;
        StopCoroutine("fireAnimation_" + index);
    }

    /// <summary>
    /// Tween-finished callback: UITweener.current is the tween that just ended, so each flash
    /// rewinds itself and hides.
    /// </summary>
    public void gunFireTweenEnd()
    {
        UITweener cur = UITweener.current;
        cur.ResetToBeginning();
        cur.gameObject.SetActive(false);
    }

    /// <summary>
    /// One lock shot for the local seat: if the locked fish is still in fishTable and one fire
    /// interval has passed, fire at its projected centre. The paid path runs in the live game and
    /// the guide path in the guide; other states do nothing.
    /// </summary>
    public void normalLockFire()
    {
        Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;
        int fId = -1;
        fId = lockFishId[ownDeskIndex];
        if (fishTable.ContainsKey(fId))
        {
            Vector3 worldPos = fishTable[fId].transform.collider.bounds.center;
            Vector2 screenPos = mainCamera.WorldToScreenPoint(worldPos);
            if (fishTable.ContainsKey(fId))
            {
                float angel = caculateBatteryDirection(screenPos, ownDeskIndex);
                float caculateRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                if ((mGameInfo.CurrentProp & gameConfig.BuffType.FireRate) != 0)
                {
                    caculateRate++;
                }
                if (fireDeltaTime > (1.0f / caculateRate))
                {
                    if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                    {
                        handleSelfFire(angel, true);
                    }
                    if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
                    {
                        handleSelfFireGuide(angel, true);
                    }
                }
            }
        }
    }
    /// <summary>
    ///锁定鱼时候的连续开炮协程。
    /// </summary>
    /// <returns></returns>
    public IEnumerator lockFire()
    {
        Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;
        int fId = -1;
        int hightID = -1;
        while ((mGameInfo.CurrentProp & gameConfig.BuffType.LockFire) != 0)
        {
            lockAutoFireRunning = true;
            fId = lockFishId[ownDeskIndex];
            if (fishTable.ContainsKey(fId))
            {
                if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
                {
                    // Guide only: past guide step 5, with tip 2 showing, the locked fish is
                    // highlighted and the pointer shown.
                    if (Singleton<GuideDataMgr>.Instance.nowIndex > 5 &&
                        MonoSingleton<GuidePanelUI>.Instance.isShowTips2)
                    {
                        StartCoroutine(Singleton<GuideDataMgr>.Instance.GetFish(fishTable[fId].transform, true));
                        MonoSingleton<GuidePanelUI>.Instance.ShowAngel(1580);
                    }

                    if (MonoSingleton<GuidePanelUI>.Instance.isShowOtherfish)//第一次锁定出现提示
                    {
                        // This runs only when a fish other than the locked one exists, so
                        // fishTable has at least two keys. hightID is the smallest id unless that
                        // is the locked fish, then the next smallest. Example: keys 3, 5, 9 with 3
                        // locked give 5.
                        foreach (KeyValuePair<int, fishObject> otherFish in fishTable)
                        {
                            if (otherFish.Key == fId) continue;
                            var temFishId = fishTable.Keys.ToList();
                            temFishId.Sort();
                            hightID = temFishId[0] == fId ? temFishId[1] : temFishId[0];
                            Vector3 worldPosi = fishTable[hightID].transform.collider.bounds.center;
                            Vector2 screenPosi = mainCamera.WorldToScreenPoint(worldPosi);
                            if (mGameInfo.isFishInScreen(screenPosi))
                            {
                                StartCoroutine(Singleton<GuideDataMgr>.Instance.GetFish(fishTable[hightID].transform, true));
                                Singleton<GuideDataMgr>.Instance.setIconOnFish(hightID);
                                StartCoroutine(Singleton<GuideDataMgr>.Instance.
                                     GetFish(fishTable[fId].transform, false));
                                StartCoroutine(Singleton<GuideDataMgr>.Instance.
                                    GetFish(fishTable[fId].transform.FindChild("targetFrame"), false));
                                // Clearing the flag makes this first-lock hint show only once.
                                MonoSingleton<GuidePanelUI>.Instance.isShowOtherfish = false;

                                break;
                            }
                        }
                    }
                }

                Vector3 worldPos = fishTable[fId].transform.collider.bounds.center;
                Vector2 screenPos = mainCamera.WorldToScreenPoint(worldPos);
                if (mGameInfo.isFishInScreen(screenPos))
                {

                    // Firing waits until the fish is on screen. In the guide this loop does not
                    // shoot; it switches the guide's auto-fire toggle off.
                    if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                    {
                        float angel = caculateBatteryDirection(screenPos, ownDeskIndex);
                        if ((mGameInfo.CurrentProp & gameConfig.BuffType.MiniGun) != 0
                            && mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue)
                        {
                            handleSelfFire(angel, true);
                        }
                        else if (mGameInfo.GameScene.currentDisplayCoinCount < currentGunValue)
                        {
                            mGameInfo.GameScene.toggelAutoFire(false);
                        }
                    }
                    else
                    {
                        MonoSingleton<GuideScene>.Instance.toggelAutoFire(false);
                    }
                }
            }
            else
            {
                break;
            }
            float caculateRate = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if ((mGameInfo.CurrentProp & gameConfig.BuffType.FireRate) != 0)
            {
                caculateRate++;
            }
            // Waits one fire interval, using the same rate rule as the other fire loops.
            yield return new WaitForSeconds(1.0f / caculateRate);
        }
        lockAutoFireRunning = false;
        isLockFire = false;

        if ((mGameInfo.CurrentProp & gameConfig.BuffType.MiniGun) != 0)
        {
            useAutoFireProp();
        }
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
        {
            // fId still holds the last id read in the loop, so the server is told which fish this
            // seat let go.
            MileZa.Net.NetMgr.GetSingletonPtr().SendLockFish(this.mGameInfo.UserGameInfo.TableId, ownDeskIndex, fId,
                (int)gameConfig.LockFlagType.ReleaseFlag);

        }
        if (fishTable.ContainsKey(lockFishId[ownDeskIndex]))
        {
            lockFishId[ownDeskIndex] = -1;
            fishManager.Instance.hanleLockFish(ownDeskIndex, fId, (int)gameConfig.LockFlagType.ReleaseFlag);
        }
        // Cleared again in every case, since the fish may already have left the table.
        lockFishId[ownDeskIndex] = -1;
    }

    /// <summary>
    /// Applies a lock or release message for any seat; any flag other than SetFlag counts as a
    /// release.
    /// </summary>
    public void handleLockFish(int deskIndex, int fishId, int flag)
    {
        if (flag == (int)gameConfig.LockFlagType.SetFlag)
        {
            lockFishId[deskIndex] = fishId;
        }
        else
        {
            lockFishId[deskIndex] = -1;
        }
    }

    /// <summary>
    /// Replaces a seat's battery. In the guide the muzzle is first moved under the mount GuideScene
    /// gives for that battery and the seat's weapon type is recorded. The angle is reset, children
    /// named battery are destroyed, and the new prefab is placed from its weapon info.
    /// </summary>
    public void setBattery(int deskIndex, int batteryIndex)
    {
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
        {
            muzzles[deskIndex].parent = MonoSingleton<GuideScene>.Instance.GetMuzzlesParent(deskIndex, batteryIndex);
            MonoSingleton<GuideScene>.Instance.WeaponType[deskIndex] = batteryIndex;
        }
        muzzles[deskIndex].transform.localEulerAngles = new Vector3(0, 0, 0);
        Transform oldBattery = null;
        // Destroy takes effect at the end of the frame, so the children keep their indices during
        // this loop.
        for (int i = 0; i < muzzles[deskIndex].childCount; i++)
        {
            oldBattery = muzzles[deskIndex].GetChild(i);
            if (oldBattery.name == "battery")
            {
                UnityEngine.Object.Destroy(oldBattery.gameObject);
            }
        }

        GameObject newBattery = GetBatterGO(batteryIndex);
        // Named battery so the next swap finds and removes it.
        newBattery.name = "battery";
        gunAnimators[deskIndex] = newBattery.GetComponent<Animator>();

        // Slots 1 and 2 are cleared so flashes of an earlier three-barrel battery 4 do not play on
        // the new one.
        gunFireTa[deskIndex, 1] = null;
        gunFireTa[deskIndex, 2] = null;

        switch (batteryIndex)
        {
            case 0:
                gunFireTa[deskIndex, 0] = newBattery.transform.
                    FindChild("paoguan/paotongparent/paotong/gunFire").GetComponent<TweenAlpha>();
                break;
            case 1:
                gunFireTa[deskIndex, 0] = newBattery.transform.
                    FindChild("paotong/paoguan/paoguangunFire").GetComponent<TweenAlpha>();
                break;
            case 2:
                gunFireTa[deskIndex, 0] = newBattery.transform.
                    FindChild("paotong/paotong/gunFire").GetComponent<TweenAlpha>();
                break;
            case 3:
                gunFireTa[deskIndex, 0] = newBattery.transform.
                    FindChild("paoguan/paoguan/gunFire").GetComponent<TweenAlpha>();
                break;
            case 4:
                for (int i = 0; i < 3; i++)
                {
                    switch (i)
                    {
                        case 0:
                            gunFireTa[deskIndex, i] =
                                newBattery.transform.FindChild("paoguan/paoguan/gunFire" + i).GetComponent<TweenAlpha>();
                            break;
                        case 1:
                            gunFireTa[deskIndex, i] =
                                newBattery.transform.FindChild("paoguan/zuochujiao/gunFire" + i).GetComponent<TweenAlpha>();
                            break;
                        case 2:
                            gunFireTa[deskIndex, i] =
                                newBattery.transform.FindChild("paoguan/youchujiao/gunFire" + i).GetComponent<TweenAlpha>();
                            break;
                        default:
                            break;
                    }
                }
                break;
            // Lightning and bomb batteries store the object that is hidden after each shot,
            // replacing any stored for this seat.
            case (int)gameConfig.batteryType.Lightning:
                if (_hideBulletPre.ContainsKey(deskIndex))
                {
                    _hideBulletPre[deskIndex] = newBattery.transform.FindChild("paotong/paoguan/lightning_ball").gameObject;
                }
                else
                {
                    _hideBulletPre.Add(deskIndex, newBattery.transform.FindChild("paotong/paoguan/lightning_ball").gameObject);
                }
                break;
            case (int)gameConfig.batteryType.bomb:
                if (_hideBulletPre.ContainsKey(deskIndex))
                {
                    _hideBulletPre[deskIndex] = newBattery.transform.FindChild("paotong/paoguan").gameObject;
                }
                else
                {
                    _hideBulletPre.Add(deskIndex, newBattery.transform.FindChild("paotong/paoguan").gameObject);
                }
                break;
            default:
                break;
        }
        newBattery.transform.parent = muzzles[deskIndex];
        newBattery.transform.localEulerAngles = new Vector3(180, 180, 180);
        newBattery.layer = muzzles[deskIndex].gameObject.layer;
        // Position and scale come from the weapon info as strings parsed with ':' as separator.
        newBattery.transform.localPosition = Util.StrToVector3(Util.GetWeaponInfoById(batteryIndex).BatteryPos, ':');
        newBattery.transform.localScale = Util.StrToVector3(Util.GetWeaponInfoById(batteryIndex).BatteryScale, ':');
        // When the local seat gets a special battery, the owed-weapon tween is shown and the shot
        // fires by itself after 30 s if the player has not fired by then.
        if (Util.IsSpecialBattery(batteryIndex) && deskIndex == mGameInfo.UserGameInfo.DeskIndex)
        {//本地玩家获得特殊武器
            mGameInfo.GameScene.ShowOweSuperWeaponTween();
            _isWaitForSpecialFire = true;
            StartCoroutine("WaitForSpecialFire");
        }
    }

    /// <summary>
    /// Started and stopped by name; handleNormalFire stops it when the player fires first.
    /// </summary>
    private IEnumerator WaitForSpecialFire()
    {
        yield return new WaitForSeconds(30);
        if (_isWaitForSpecialFire)
        {
            handleNormalFire();
        }
    }

    /// <summary>
    /// Slides the seat's muzzle mount to local position (-250, -360, 0) over 0.5 s at constant
    /// speed.
    /// </summary>
    public void moveBattery(int deskIndex)
    {
        iTween.MoveTo(muzzles[deskIndex].parent.gameObject, iTween.Hash("position", new Vector3(-250, -360, 0),
          "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true));
    }


    /// <summary>
    /// Ids run 0..10000: after 10000 the next id is 0.
    /// </summary>
    private void plusBulletId()
    {
        ++mBulletId;
        if (mBulletId > 10000)
        {
            mBulletId = 0;
        }
    }

    /// <summary>
    /// Builds the shot records for the server. ziDongPao gets three records with the same angle,
    /// the first with bulletId and the next two with the current mBulletId, each advancing it. The
    /// battery type comes from GuideScene or the live scene by state.
    /// </summary>
    private MinaPaoDan[] createMinaPaoDan(float angel, int bulletId, int paoType = -1)
    {
        MinaPaoDan paoDan1 = new MinaPaoDan();
        paoDan1.fPosition = angel;
        paoDan1.paodanid = bulletId;
        paoDan1.paoType = paoType;
        if ((mGameInfo.CurrentState == gameConfig.GameState.OnGuide ? MonoSingleton<GuideScene>.Instance.WeaponType : mGameScene.WeaponType)[ownDeskIndex] == (int)gameConfig.batteryType.ziDongPao)
        {
            MinaPaoDan paoDan2 = new MinaPaoDan();
            paoDan2.fPosition = angel;
            paoDan2.paodanid = mBulletId;
            paoDan2.paoType = paoType;
            plusBulletId();
            MinaPaoDan paoDan3 = new MinaPaoDan();
            paoDan3.fPosition = angel;
            paoDan3.paodanid = mBulletId;
            paoDan3.paoType = paoType;
            plusBulletId();
            return new MinaPaoDan[] { paoDan1, paoDan2, paoDan3 };
        }
        else
        {
            return new MinaPaoDan[] { paoDan1 };
        }
    }


    /// <summary>
    /// 播放特殊炸弹轰击效果，pos子弹位置，type子弹类型
    /// </summary>
    public void ShowSpecialBombPar(Vector3 bulletPos, int type, int index)
    {
        // Only special battery types have an impact effect.
        if (!Util.IsSpecialBattery(type)) return;
        float delayTime = 0;
        Transform particle = null;
        switch (type)
        {
            case (int)gameConfig.batteryType.Lightning://闪电炮
                CameraShake.getInstance().ShakeCamera = true;
                Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;
                // A lightning arc is spawned from the impact point to every on-screen fish; the
                // delay becomes the despawn time of the last arc made.
                foreach (var item in fishTable)
                {
                    if (gameInfo.getInstance().isInScreen(item.Value.transform.position))
                    {
                        particle = PathologicalGames.PoolManager.Pools["bulletPool"].Spawn(specialBombParticlePrefab[0]);
                        LightningParticleContorl lightParCtrl = particle.GetComponent<LightningParticleContorl>();
                        lightParCtrl.SetLightningPos(bulletPos, item.Value.transform.position, specialBombParticlePrefab[1]);
                        delayTime = lightParCtrl.despawnTime;
                    }
                }
                // particle is reassigned here, so DespawnSpecialBomb later returns only this net
                // effect to its pool.
                particle = PathologicalGames.PoolManager.Pools["particlePool"].Spawn(GetFishNetPrefab(type));
                particle.position = bulletPos;
                particle.GetComponent<ParticleSystem>().Play();
                break;
            case (int)gameConfig.batteryType.bomb://炸弹炮
                particle = PathologicalGames.PoolManager.Pools["bulletPool"].Spawn(specialBombParticlePrefab[2]);
                particle.eulerAngles = new Vector3(90, 0, 0);
                particle.transform.position = bulletPos;
                // The bomb effect is kept for a fixed 1.5 s.
                delayTime = 1.5f;
                break;
            default:
                break;
        }
        StartCoroutine(DespawnSpecialBomb(delayTime, type, index, particle));
    }

    /// <summary>
    /// 考虑到要播放动画不defaul延时消失
    /// </summary>
    private IEnumerator DespawnSpecialBomb(float delayTime, int type, int index, Transform despawnTrans)
    {
        // Each effect type goes back to the pool it was spawned from. For the local seat the
        // special battery is then discharged and taps are unblocked.
        yield return new WaitForSeconds(delayTime);
        switch (type)
        {
            case (int)gameConfig.batteryType.Lightning:
                PathologicalGames.PoolManager.Pools["particlePool"].Despawn(despawnTrans);
                break;
            case (int)gameConfig.batteryType.bomb:
                PathologicalGames.PoolManager.Pools["bulletPool"].Despawn(despawnTrans);
                break;
            default:
                break;
        }
        //改变显示和开启TIP选项
        if (index == mGameInfo.UserGameInfo.DeskIndex)
        {
            mGameInfo.GameScene.DischangeSpecialBattery();
            _isSuperWeaponFiring = false;
        }

    }

    /// <summary>
    /// Special battery ids are remapped to a prefab index first; other ids index batteryPrefab
    /// directly.
    /// </summary>
    private GameObject GetBatterGO(int type)
    {
        if (Util.IsSpecialBattery(type))
        {
            type = Util.ChangeSpecialBatteryIndex(type);
        }
        return (GameObject)Instantiate(batteryPrefab[type]);
    }

    /// <summary>
    /// Uses the same special-id remapping as GetBatterGO, for the bullet prefab array.
    /// </summary>
    private Transform GetBulletPrefab(int type)
    {
        if (Util.IsSpecialBattery(type))
        {
            type = Util.ChangeSpecialBatteryIndex(type);
        }
        return bulletPrefab[type];
    }
    /// <summary>
    /// Uses the same remapping for the fish-net array; ShowSpecialBombPar calls it for the
    /// lightning net effect.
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
