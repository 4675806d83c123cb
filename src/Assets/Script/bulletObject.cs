/*
 * A pooled fishing-game bullet that flies across the XZ plane, steers toward a locked fish, and
 * reports the fish it hits. `init` must run on each spawn to set direction, speed, lock target and
 * collision limits. `Update` then reflects the bullet off the screen edges, re-aims it at the
 * locked fish and calls `checkCollider`. `checkCollider` casts a ray down from the bullet and
 * collects the fish hit, plus fish inside the net or bomb area. It drops duplicate chain-group
 * fish, then sends the result through `NetMgr`, or resolves it locally in guide mode. `Start`
 * caches the bullet and fish managers that `BombFinish` and `Update` read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using PathologicalGames;
using MileZa.Net;
using sg.gf.mina.Entity;

public class bulletObject : MonoBehaviour {

    /// <summary>
    /// Alternates between 0 and 1 on successive bullets: each init takes the manager's
    /// nextBulletColliderType and flips it for the next bullet.
    /// </summary>
    byte mColliderType;                 //碰撞类型
    bulletManager mBmr;
    fishManager mFmr;
    Vector3 mDirection;                 //方向
    float mSpeed;                       //速度
    int mValue;                         //子弹值
    byte mIndex;                        //谁发射的
    bool mIsLock;                       //是否锁定
    int mLockFishId;                    //锁定鱼
    int mType;                          //类型
    bool mStartTurn;                    //重定向，防止抖动
    /// <summary>
    /// Holds 9999 until init or the BulletId setter assigns an id; the id is sent with the
    /// fish-dead message.
    /// </summary>
    int mBulletId = 9999;
    /// <summary>
    /// Caps how many distinct fish a non-locked bullet may hit before it despawns: 255 for bomb
    /// props, 2 for type 2 and 1 otherwise. A locked hit resets it to 1 before it is reported.
    /// </summary>
    byte mMaxCollider;                  //最大碰撞数
    /// <summary>
    /// Ids of the fish this bullet has already hit, so each fish counts once; the shown code only
    /// ever stores 0 as the value.
    /// </summary>
    Dictionary<int, int> mHasCollideFish = new Dictionary<int, int>();

    gameInfo mGameInfo = gameInfo.getInstance();

    public int Index
    {
        get { return mIndex; }
    }

    /// <summary>
    /// 是否锁定
    /// </summary>
    public bool IsLock
    {
        set { mIsLock = value; }
    }

    /// <summary>
    /// 子弹id
    /// </summary>
    public int BulletId
    {
        set { mBulletId = value; }
    }

    /// <summary>
    /// Must run after each spawn from the pool, because every field it sets and the hit set it
    /// clears carry over from the previous use of the instance.
    /// </summary>
    public void init(Vector3 direction, float speed, int value, byte index, bool isLock, int lockFishId, int type, int bulletId, float disTime)
    {
        // Guide mode keeps its own alternation counter on GuideBulletManager, separate from the
        // one on bulletManager used in normal play.
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
        {
            if (MonoSingleton<GuideBulletManager>.Instance.nextBulletColliderType == 0)
            {
                mColliderType = 0;
                MonoSingleton<GuideBulletManager>.Instance.nextBulletColliderType = 1;
            }
            else
            {
                mColliderType = 1;
                MonoSingleton<GuideBulletManager>.Instance.nextBulletColliderType = 0;
            }
        }
        else
        {
            if (MonoSingleton<bulletManager>.Instance.nextBulletColliderType == 0)
            {
                mColliderType = 0;
                MonoSingleton<bulletManager>.Instance.nextBulletColliderType = 1;
            }
            else
            {
                mColliderType = 1;
                MonoSingleton<bulletManager>.Instance.nextBulletColliderType = 0;
            }
        }

        mDirection = direction;
        mSpeed = speed;
        mValue = value;
        mIndex = index;
        mIsLock = isLock;
        mLockFishId = lockFishId;
        mType = type;
        mBulletId = bulletId;
       
        // A locked bullet registers itself in the target fish's LockBullets. If the target is no
        // longer in fishTable, the bullet flies as unlocked instead.
        if (isLock)
        {
            if (fishManager.Instance.fishTable.ContainsKey(lockFishId))
            {
                fishManager.Instance.fishTable[lockFishId].LockBullets.Add(this);
            }
            else
            {
                mIsLock = false;
            }

            // Auto-battery bullets start steering only after waitTurn's 0.1 s delay; until then
            // Update keeps their initial direction.
            if (mType == (int)gameConfig.batteryType.ziDongPao)
            {
                mStartTurn = false;
                StartCoroutine(waitTurn());
            }
        }


        // Cleared here because a pooled instance would otherwise keep the ids it hit in its
        // previous flight.
        mHasCollideFish.Clear();

        // A bomb prop gets a cap of 255, so hit count rarely despawns it. Instead it explodes and
        // despawns after disTime through BombFinish.
        if (Util.IsBombProp(mType))
        {
            mMaxCollider = 255;
            StartCoroutine(BombFinish(disTime));
        }
        else
        {
            if (mType == 2)
            {
                mMaxCollider = 2;
            }
            else
            {
                mMaxCollider = 1;
            }
        }
        
    }

    /// <summary>
    /// Relies on mBmr, which Start sets, so the object must have been started before disTime
    /// elapses.
    /// </summary>
    IEnumerator BombFinish(float disTime)
    {
        yield return new WaitForSeconds(disTime);
        mBmr.ShowBombPar(transform.position, mType, mIndex);
        PoolManager.Pools["bulletPool"].Despawn(transform);
    }

    // Use this for initialization
    public void Start() {

        mBmr = bulletManager.Instance;
        mFmr = fishManager.Instance;
    }

    // Update is called once per frame
    void Update() {

        // Off-screen bullets bounce: an axis is reflected only when the bullet is past that edge
        // and still moving outward, so a bullet already heading back is not flipped again.
        if (!mGameInfo.isInScreen(this.transform.position))
        {
            if ((this.transform.position.x<-53.34f && mDirection.x < 0) || (this.transform.position.x > 53.34f && mDirection.x > 0))
            {
                mDirection = new Vector3(-mDirection.x, 0, mDirection.z);
            }
            else if ((this.transform.position.z < -30 && mDirection.z < 0) || (this.transform.position.z > 30 && mDirection.z > 0))
            {
                mDirection = new Vector3(mDirection.x, 0, -mDirection.z);
            }

            setRotation(mDirection);

            // A bomb-type battery bullet sets the camera shake flag on every frame it spends off
            // screen.
            if (Util.IsSpecialBattery(mType))
            {
                if (mType == (int)gameConfig.batteryType.bomb)
                {
                    CameraShake.getInstance().ShakeCamera = true;
                }
            }
        }

        // Homing re-aims every frame at the centre of the target fish's collider bounds while that
        // fish is in fishTable. Type 4 waits for mStartTurn first.
        if (mIsLock && mFmr.fishTable.ContainsKey(mLockFishId) )
        {
            if (mType != 4 || mStartTurn)
            {
                //锁定鱼
                Vector3 fishPos = mFmr.fishTable[mLockFishId].collider.bounds.center;
                if (mGameInfo.isInScreen(fishPos))
                {
                    // Flattening y to 0 keeps the steering direction in the horizontal plane the
                    // bullet travels on.
                    Vector3 modifyFishPos = new Vector3(fishPos.x, 0, fishPos.z);
                    Vector3 dis = modifyFishPos - this.transform.position;
                    mDirection = new Vector3(dis.x, 0, dis.z).normalized;
                    setRotation(mDirection);
                }
                else
                {
                    // When the target has swum off screen, the fish is asked to clear its lock
                    // bullets and this frame keeps the current direction.
                    mFmr.fishTable[mLockFishId].clearLockBullets();
                }
            }
        }

        // Collision is tested at the position reached by the previous frame's move, before this
        // frame's translation.
        checkCollider();

        // Moving in world space makes the travel independent of the rotation that setRotation
        // applies.
        transform.Translate(mSpeed * mDirection * Time.deltaTime, Space.World);
    }

    //检测碰撞
    void checkCollider()
    {
        // Outside OnGame, table and desk stay 0, so in guide mode only a bullet with index 0 plays
        // sound and resolves hits.
        int tablrId = 0;
        byte deskIndex = 0;
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
        {
            tablrId = mGameInfo.UserGameInfo.TableId;
            deskIndex = mGameInfo.UserGameInfo.DeskIndex;
        }
        // A downward ray from the bullet finds every fish collider beneath it within 800 units.
        RaycastHit[] hits = Physics.RaycastAll(this.transform.position, Vector3.down, 800f);
        if (hits.Length > 0)
        {
            List<fishObject> CollisionFish = new List<fishObject>();
            //处理不锁定的就只发射最前面的那条鱼
            int realLength = mIsLock ? hits.Length : 1;
            for (int i = 0; i < realLength; i++)
            {
                // Hits at or above y 520 are skipped.
                if (hits[i].point.y < 520)
                {
                    // A hit collider counts either when it carries fishObject itself or when it
                    // has a FishHitCollider that points to its fish.
                    fishObject tempFish = hits[i].collider.GetComponent<fishObject>();
                    if (tempFish == null)
                    {
                        if (hits[i].collider.GetComponent<FishHitCollider>() == null)
                        {
                            continue;
                        }
                        tempFish = hits[i].collider.GetComponent<FishHitCollider>().fishO;
                    }

                    // This branch handles a locked bullet reaching its target, or an unlocked
                    // single-hit bullet. Either way the bullet despawns on this first hit.
                    if ((mIsLock && tempFish.Id == mLockFishId) || (!mIsLock&&mMaxCollider==1))
                    {
                       
                        playFishNetParticle(this.transform.position);
                        playBeHitAnimation(tempFish.transform);

                        // Only the client whose desk fired the bullet plays sound and collects
                        // fish for reporting; other seats' bullets only show effects.
                        if (mIndex == deskIndex)
                        {
                            soundManager.Instance.playCollisionSound();

                            CollisionFish.Add(tempFish);

                            if (!mIsLock)
                            {
                                //处理区域
                                foreach (KeyValuePair<int, fishObject> kv in mFmr.fishTable)
                                {
                                    if (isFishInNet(kv.Value.transform.position))
                                    {
                                        if (kv.Key != tempFish.Id)
                                        {
                                            CollisionFish.Add(kv.Value);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                mMaxCollider = 1;
                            }
                        }

                        // Guards the despawn because the hit loop keeps running after it, and a
                        // deactivated instance must not be returned to the pool twice.
                        if (this.transform.gameObject.activeSelf)
                        {
                            PoolManager.Pools["bulletPool"].Despawn(transform);
                        }
                    }
                    else if(!mIsLock && !mHasCollideFish.ContainsKey(tempFish.Id))
                    {
                        playFishNetParticle(this.transform.position);
                        playBeHitAnimation(tempFish.transform);

                        mHasCollideFish.Add(tempFish.Id, 0);

                        if (mIndex == deskIndex)
                        {
                            soundManager.Instance.playCollisionSound();
                            
                            //最大碰撞数减1=剩余可碰撞数，再做鱼是否死亡的判定
                            if (mHasCollideFish.Count <= mMaxCollider)
                            {
                                CollisionFish.Add(tempFish);
                            }

                            if (mType == 2 || mType == (int)gameConfig.batteryType.bomb)
                            {
                                //处理区域
                                foreach (KeyValuePair<int, fishObject> kv in mFmr.fishTable)
                                {
                                    if (isFishInNet(kv.Value.transform.position))
                                    {
                                        if (kv.Key != tempFish.Id)
                                        {
                                            CollisionFish.Add(kv.Value);
                                        }
                                    }
                                }
                            }

                        }

                        if (mHasCollideFish.Count >= mMaxCollider && this.transform.gameObject.activeSelf)
                        {
                            PoolManager.Pools["bulletPool"].Despawn(transform);
                        }
                    }
                }
            }

            // Special batteries and bomb props stop here, so the fish they collected are not sent
            // from this method.
            if (Util.IsSpecialBattery(mType))
            {
                return;
            }
            if (Util.IsBombProp(mType))
            {
                return;
            }

            if (CollisionFish.Count > 0)
            {
                // Receives the fish caught by the blast of any part-bomb fish in CollisionFish.
                List<fishObject> CurBombFish = new List<fishObject>();

                //add bomb fish
                addBombFishs(CollisionFish, CurBombFish);

                //reject Repeat chain fish
                rejectRepeatChainFish(CollisionFish, CurBombFish);

                // Reports only in real play while firing is allowed. Bit 0 of CurrentProp selects
                // code 110 instead of 100 in the message.
                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame&&!Global.Instance.IsStopFire)
                {
                    if ((mGameInfo.CurrentProp & 1) != 0)
                    {
                        //冰冻道具中，发送鱼死亡消息
                        NetMgr.GetSingletonPtr().SendFishDead(tablrId, deskIndex, mBulletId, (byte)CollisionFish.Count, createMinaFish(CollisionFish).ToArray(), 110, mMaxCollider, createMinaFish(CurBombFish).ToArray());
                    }
                    else
                    {
                        //发送鱼死亡消息
                        NetMgr.GetSingletonPtr().SendFishDead(tablrId, deskIndex, mBulletId, (byte)CollisionFish.Count, createMinaFish(CollisionFish).ToArray(), 100, mMaxCollider, createMinaFish(CurBombFish).ToArray());
                    }
                }
                else if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
                {
                    // In guide mode the hit is resolved locally: the first fish dies, the player
                    // gains 10 coins, and the exit panel is shown once the guide step passes 5.
                    animationManager.getInstance().handleFishDead(0, CollisionFish[0], 10, 50, 0, 0, false);
                    fishManager.Instance.handleFishDead(createMinaFish(CollisionFish).ToArray(), (byte)CollisionFish.Count, null, 0, true);

                    GuideScene.Instance.updateUserInfo(0, gameConfig.userInfoChangeType.CoinChanged, 10L);
                    if (Singleton<GuideDataMgr>.Instance.nowIndex > 5)
                    {
                        GuidePanelUI.Instance.DelayShowExit();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 命中特效
    /// </summary>
    void playFishNetParticle(Vector3 pos)
    {
        //炸弹不试用命中特效池
        if (Util.IsBombProp(mType))
        {
            // Bomb props never take a net effect from the particle pool.
            return;
        }
        Transform particleT=null;
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
        {
            // The net prefab comes from whichever manager drives the current mode, chosen by
            // mType.
            particleT = PoolManager.Pools["particlePool"].Spawn(MonoSingleton<GuideBulletManager>.Instance.GetFishNetPrefab(mType));
        }
        else
        {
            particleT = PoolManager.Pools["particlePool"].Spawn(bulletManager.Instance.GetFishNetPrefab(mType));
        }
        particleT.position = pos;
        particleT.GetComponent<ParticleSystem>().Play();
        particleT.GetComponent<underUIParticle>().waitPlayEnd(0.6f);
    }

    /// <summary>
    /// 播放碰撞动画
    /// </summary>
    void playBeHitAnimation(Transform trans)
    {
        Animator ani = trans.GetComponent<Animator>();
        fishObject tempFish = trans.GetComponent<fishObject>();

        if (ani != null)
        {
            // The hit reaction starts only from a state tagged swim on layer 0 and only when the
            // fish reports CanBeHit. A fish already playing its hit animation is not restarted.
            if (ani.GetCurrentAnimatorStateInfo(0).IsTag("swim") && tempFish.CanBeHit)
            {
                ani.SetBool("hit", true);
                ani.SetBool("swim", false);

                tempFish.handleBeHit();

                // Fish whose Type is above 5 also play a BeAttactEffect, which is added on the
                // first hit and reused afterwards.
                if ((byte)tempFish.Type > 5)
                {
                    BeAttactEffect beAttact = tempFish.gameObject.GetComponent<BeAttactEffect>();
                    if (beAttact == null)
                    {
                        beAttact = tempFish.gameObject.AddComponent<BeAttactEffect>();
                    }

                    beAttact.Play();
                }
            }
        }
    }

    /// <summary>
    /// Turns each collected fish into the MinaFish record sent in the fish-dead message, keeping
    /// the list order.
    /// </summary>
    List<MinaFish> createMinaFish(List<fishObject> fishs)
    {
        List<MinaFish> minaFish = new List<MinaFish>();

        for (int i = 0; i < fishs.Count; i++)
        {
            fishObject tempFish=fishs[i];
            MinaFish temp = new MinaFish();

            // Chain fish are reported by group id rather than their own id, which is why
            // rejectRepeatChainFish keeps one fish per group.
            if (tempFish.SpecialType == (int)gameConfig.FishType.special_04_lianjiran)
            {
                temp.nFishid = tempFish.GroupId;
            }
            else
            {
                temp.nFishid = tempFish.Id;
            }

            //海潮模式，渔网鱼金币翻倍
            if (mGameInfo.CurrentModel == gameConfig.GameModel.Tide && tempFish.SpecialType == (int)gameConfig.FishType.special_03_dabaozha)
            {
                // In Tide mode a dabaozha fish's odds are multiplied by the number of fish of the
                // same Type in fishTable, itself included. Example: odds 20 with 3 such fish
                // reports 60.
                int tempSameFishCout = 0;
                foreach (KeyValuePair<int, fishObject> kv in mFmr.fishTable)
                {
                    if (kv.Value.Type == tempFish.Type)
                    {
                        ++tempSameFishCout;
                    }
                }
                temp.njinbiBeilv = tempFish.Odds * tempSameFishCout;
            }
            else
            {
                temp.njinbiBeilv = tempFish.Odds;
            }

            // SpecialType -1 means no special type; then the plain Type is sent. nFishSmallType
            // always carries the plain Type.
            if (tempFish.SpecialType != -1)
            {
                temp.nFishType = (byte)tempFish.SpecialType;
            }
            else
            {
                temp.nFishType = (byte)tempFish.Type;
            }

            temp.nFishSmallType = (byte)tempFish.Type;

            temp.ndaoju = tempFish.PropType;

            minaFish.Add(temp);
        }


        return minaFish;
    }

    void setRotation(Vector3 direction)
    {
        // Converts the direction into a yaw in degrees, and adds 180 when z is negative so the
        // full circle is covered. Example: direction (1, 0, -1) gives atan(-1) = -45, then 135, so
        // the z angle is -135.
        float radian = Mathf.Atan(direction.x / direction.z) * 180.0f / 3.14159f;
        if (direction.z < 0)
        {
            radian += 180;
        }
        transform.localEulerAngles = new Vector3(90.0f, 0f, -radian);
    }

    /// <summary>
    /// 渔网区域碰撞
    /// </summary>
    /// <param name="fishPos"></param>
    bool isFishInNet(Vector3 fishPos)
    {
        Vector3 bulletPos = transform.position;
        // The net is a square, not a circle: half-width fishnetSize from mType's weapon info
        // around the bullet in x and z, with edges inclusive. Example: size 5 at x 10 accepts x
        // from 5 to 15.
        float fishNetSize = Util.GetWeaponInfoById(mType).fishnetSize;
        if (fishPos.x < bulletPos.x - fishNetSize || fishPos.x > bulletPos.x + fishNetSize ||
            fishPos.z < bulletPos.z - fishNetSize || fishPos.z > bulletPos.z + fishNetSize)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Releases steering for auto-battery bullets 0.1 s after init.
    /// </summary>
    IEnumerator waitTurn()
    {
        yield return new WaitForSeconds(0.1f);
        mStartTurn = true;
    }

    void addBombFishs(List<fishObject> source, List<fishObject> dest)
    {
        for (int i = 0; i < source.Count; i++)
        {
            // For each part-bomb fish, every other fish whose collider centre lies inside the bomb
            // square is added to dest. A fish near two such bombs is added twice.
            if (source[i].Type == gameConfig.FishType.special_21_partBomb)
            {
                Vector3 tempBombPos = source[i].transform.position;
                foreach (KeyValuePair<int, fishObject> kv in mFmr.fishTable)
                {
                    Vector3 tempFishPos = kv.Value.transform.GetComponent<Collider>().bounds.center;
                    if (kv.Key != source[i].Id && isFishInBomb(tempFishPos, tempBombPos))
                    {
                        dest.Add(kv.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 区域炸弹碰撞
    /// </summary>
    bool isFishInBomb(Vector3 fishPos, Vector3 bombPos)
    {
        // The square's half-width comes from the bullet's weapon info, not the bomb fish, and its
        // edges are exclusive, unlike isFishInNet.
        float size = Util.GetWeaponInfoById(mType).BombSize;
        if ((fishPos.x > bombPos.x - size) && (fishPos.x < bombPos.x + size) &&
            (fishPos.z > bombPos.z - size) && (fishPos.z < bombPos.z + size))
        {
            return true;
        }
        return false;
    }

    void rejectRepeatChainFish(List<fishObject> fishs, List<fishObject> bombFishs)
    {
        // Keeps the first fish of each chain group across both lists. Groups already present in
        // fishs win, so later entries of a group are removed from bombFishs.
        Dictionary<int, int> groupIdExistState = new Dictionary<int, int>();
        for (int i = 0; i < fishs.Count; i++)
        {
            fishObject temp = fishs[i];
            if (temp.SpecialType == (int)gameConfig.FishType.special_04_lianjiran)
            {
                if (!groupIdExistState.ContainsKey(temp.GroupId))
                {
                    groupIdExistState.Add(temp.GroupId, 0);
                }
                else
                {
                    fishs.RemoveAt(i);
                    // Stepping back after RemoveAt makes the next iteration examine the element
                    // that shifted into this index.
                    i--;
                }
            }
        }

        for (int i = 0; i < bombFishs.Count; i++)
        {
            fishObject temp = bombFishs[i];
            if (temp.SpecialType == (int)gameConfig.FishType.special_04_lianjiran)
            {
                if (!groupIdExistState.ContainsKey(temp.GroupId))
                {
                    groupIdExistState.Add(temp.GroupId, 0);
                }
                else
                {
                    bombFishs.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
