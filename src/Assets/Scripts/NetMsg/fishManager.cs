/*
 * Spawns, tracks, locks and kills the fish shown on screen, driven by server messages. Start must
 * run first: it collects the group and normal path objects from the scene and mirrors them when
 * fishObject.isReverse is set. The spawn methods then pick a pooled prefab and a path, initialise
 * the fish and record it in fishTable under an id from 0 to 9999. Death and lock handlers look
 * fish up in that same table, and letFishFastMove clears it. Removal happens only through
 * setFishDead or letFishFastMove.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MileZa.Net;
using PathologicalGames;
using sg.gf.mina.Entity;

public class fishManager : MonoSingleton<fishManager>
{

    /// <summary>
    /// Prefabs indexed by fish type value; the byte fishtype or fishsmalltype from the server is
    /// used directly as the index.
    /// </summary>
    public Transform[] fishTypes;
    /// <summary>
    /// Death particle prefabs; index 0 is used for special_01_jubuzhadan and index 1 for types at
    /// or above FISH_ICE_SMALLEST.
    /// </summary>
    public Transform[] fishDeadParti;

    /// <summary>
    /// Four group path kinds, each with five parallel paths, filled in Start from
    /// little0..little3/path1..path5.
    /// </summary>
    private PathManager[,] groupPaths = new PathManager[groupPathKinds,5];
    /// <summary>
    /// Sixty normal paths: indices 0-36 come from middle/path0..path36 and 37-59 from
    /// large/path0..path22.
    /// </summary>
    private PathManager[] normalPaths = new PathManager[normalPathAmounts];
    private const int groupPathKinds = 4;
    private const int normalPathAmounts = 60;

    /// <summary>
    /// Live fish keyed by id. Ids wrap modulo 10000, and Dictionary.Add throws if a spawn reuses an
    /// id still present.
    /// </summary>
    public Dictionary<int, fishObject> fishTable = new Dictionary<int, fishObject>();

    public Sprite[] circles;
    public Sprite[] inCircles;
    public Sprite[] arrows;
    public Sprite[] props;
    public tk2dSpriteAnimation[] propAnims;
    private CameraShake mCameraShake;
    /// <summary>
    /// Orders fish so that the best lock target comes first: higher Odds first, and on equal Odds a
    /// fish with PropType 4 goes after one without.
    /// </summary>
    public class FishCompare : IComparer<fishObject>
    {
        public FishCompare() { }
        /// <summary>
        /// Example: A.Odds 10 and B.Odds 20 give a nonzero first compare, so B.CompareTo(A) returns
        /// 1 and B sorts ahead. With equal Odds, A with PropType 4 against B without returns 1, so
        /// A goes after B.
        /// </summary>
        public int Compare(fishObject FishA, fishObject FishB)
        {
            if (FishA.Odds.CompareTo(FishB.Odds) != 0)
            {
                return FishB.Odds.CompareTo(FishA.Odds);
            }
            else
            {

                if (FishA.PropType == 4)
                {
                    return FishB.PropType == 4 ? 0 : 1;
                }
                else return FishB.PropType == 4 ? -1 : 0;
            }
        }
    }

    private gameInfo mGameInfo;
	/// <summary>
	/// Needs a scene object named "fishPath" with children middle, large and little, or the
	/// FindChild calls fail with a null reference.
	/// </summary>
	void Start () 
	{
        mGameInfo = gameInfo.getInstance();

        mCameraShake = CameraShake.getInstance();
        Transform tempTrans = GameObject.Find("fishPath").transform;
        //收集所有的路线
        #region
        Transform middle = tempTrans.FindChild("middle");
        Transform large = tempTrans.FindChild("large");
        // Example: i = 5 takes middle/path5, and i = 40 takes large/path3, because 40 - 37 = 3.
        for (int i = 0; i < normalPathAmounts; i++)
        {
            if (i < 37)
            {
                normalPaths[i] = middle.FindChild("path" + i).GetComponent<PathManager>();
            }
            else
            {
                normalPaths[i] = large.FindChild("path"+ (i - 37)).GetComponent<PathManager>();
            }
            // In reverse mode each path's x rotation is negated to mirror the route.
            if (fishObject.isReverse)
            {
                normalPaths[i].transform.localEulerAngles = new Vector3(-normalPaths[i].transform.localEulerAngles.x, normalPaths[i].transform.localEulerAngles.y, normalPaths[i].transform.localEulerAngles.z);
                // The offsets below apply only to large/path20, path21 and path22 (i = 57, 58,
                // 59). For i below 37 the difference is negative, so these branches never match.
                if (i-37 == 20)
                {
                    normalPaths[i].transform.localPosition = new Vector3(normalPaths[i].transform.localPosition.x, normalPaths[i].transform.localPosition.y, normalPaths[i].transform.localPosition.z + 25);
                }
                else if (i - 37 == 21)
                {
                    normalPaths[i].transform.localPosition = new Vector3(normalPaths[i].transform.localPosition.x + 35, normalPaths[i].transform.localPosition.y, normalPaths[i].transform.localPosition.z + 25);
                }
                else if (i - 37 == 22)
                {
                    normalPaths[i].transform.localPosition = new Vector3(normalPaths[i].transform.localPosition.x, normalPaths[i].transform.localPosition.y, normalPaths[i].transform.localPosition.z + 25);
                }
            }
        }
        Transform little,little0,little1,little2,little3,path;
        little = tempTrans.FindChild("little");
        little0 = little.FindChild("little0");
        little1 = little.FindChild("little1");
        little2 = little.FindChild("little2");
        little3 = little.FindChild("little3");
        // Holds the four group kinds in the order used as the first index of groupPaths, which
        // spawnGroupFish reads from fishpathtype.
        Transform[] littleTransforms = { little0, little1, little2, little3 };
        //四条规律路线的赋值
        for(int i=0;i<groupPathKinds;i++)
        {
            path = littleTransforms[i];
            for (int j = 0; j < 5; j++)
            {
                // Child names are 1-based (path1..path5) while the column index j is 0-based.
                groupPaths[i, j] = path.FindChild("path" + (j + 1)).GetComponent<PathManager>();
                if (fishObject.isReverse)
                {
                    groupPaths[i, j].transform.localEulerAngles = new Vector3(-groupPaths[i, j].transform.localEulerAngles.x, groupPaths[i, j].transform.localEulerAngles.y, groupPaths[i, j].transform.localEulerAngles.z);
                }
            }

        }
        #endregion
       
	}

    void Update()
    {
    }

    /// <summary>
    /// Returns the highest-odds lockable fish other than the one with the given id, or null if none
    /// qualifies. The lock rule comes from GuideBulletManager during the guide state and from
    /// bulletManager otherwise.
    /// </summary>
    public fishObject findLockNeedFish(int id)
    {
        // Fish are gathered into a list because the dictionary has no order to sort.
        List<fishObject> list = new List<fishObject>();
        foreach (KeyValuePair<int, fishObject> pair in fishTable)
        {
            if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
            {
                if (pair.Value.Id != id && GuideBulletManager.Instance.IsCanLock(pair.Value.Type))
                {
                    list.Add(pair.Value);
                }
            }
            else
            {
                if (pair.Value.Id != id && bulletManager.Instance.IsCanLock(pair.Value.Type))
                {
                    list.Add(pair.Value);
                }
            }
            
        }
        // List.Sort is not stable, so among fish that compare equal the choice of list[0] is not
        // fixed.
        list.Sort(new FishCompare());
        if (list.Count > 0)
        {
            return list[0];
        }
        else
            return null;
    }

    /// <summary>
    /// Sends each message to one spawn path: group when fishnum is above 1, chain when the single
    /// fish type is special_04_lianjiran, and normal otherwise.
    /// </summary>
    public void handleNewFish(MsgEntityNewFish fishInfo)
    {
        if (fishInfo.fishnum > 1)//一个队列的鱼
        {
            spawnGroupFish(fishInfo);
        }
        else
        {
            if (fishInfo.fishtype == (byte)gameConfig.FishType.special_04_lianjiran) //连锁鱼
            {
                spawnChainFish(fishInfo);
            }
            else //普通鱼
            {
                spawnNormalFish(fishInfo);
            }
        }
    }

    /// <summary>
    /// Processes the first num dead fish and skips any id that is no longer in fishTable. A special
    /// type also kills other fish: chain partners, every fish of the same small type, the whole
    /// table, or the listed bomb victims.
    /// </summary>
    public void handleFishDead(MinaFish[] fishDeadArray, byte num, MinaFish[] bombFishDeadArray , byte bombNum, bool self = false)
    {
        for (int j = 0; j < num; j++)
        {
            // The particle is played before any removal, while the fish's transform can still be
            // read from the table.
            if (fishTable.ContainsKey(fishDeadArray[j].nFishid))
            {
                //死亡特效
                playFishDeadParticle(fishDeadArray[j].nFishType, fishTable[fishDeadArray[j].nFishid].transform.localPosition);
                
                //连锁死亡
                if (fishDeadArray[j].nFishType == (byte)gameConfig.FishType.special_04_lianjiran)
                {
                    MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.ChainDeadSound);
                    for (int i = 0; i < 3; i++)
                    {
                        // Chain ids follow spawnChainFish's numbering. Example: fishid 9999 checks
                        // 9999, 0 and 1. The dead fish itself is among them at i = 0.
                        int id = (fishDeadArray[j].nFishid + i) % 10000;
                        if (fishTable.ContainsKey(id))
                        {
                            setFishDead(id);
                        }
                    }
                }
                //同类死亡
                else if (fishDeadArray[j].nFishType == (byte)gameConfig.FishType.special_03_dabaozha)
                {
                    MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.SimilarDeadSound);
                    // Keys are copied first, because setFishDead removes entries and changing a
                    // Dictionary while enumerating it throws.
                    List<int> keyList = new List<int>();
                    foreach (KeyValuePair<int, fishObject> pair in fishTable)
                    {
                        if (pair.Value.Type == (gameConfig.FishType)fishDeadArray[j].nFishSmallType)
                        {
                            keyList.Add(pair.Key);
                        }
                    }
                    // Matching uses nFishSmallType against each fish's Type, so the dead special
                    // fish goes only if its own Type also matches.
                    for (int i = 0; i < keyList.Count; i++)
                    {
                        setFishDead(keyList[i]);
                    }
                }
                //去屏炸弹
                else if (fishDeadArray[j].nFishType == (byte)gameConfig.FishType.special_02_qupingzhadan)
                {
                    MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.qupingzhadan);
                    // Every live fish is killed. Keys are snapshotted for the same enumeration
                    // reason as above.
                    List<int> keyList = new List<int>();
                    foreach (KeyValuePair<int, fishObject> pair in fishTable)
                    {
                        keyList.Add(pair.Key);
                    }
                    for (int i = 0; i < keyList.Count; i++)
                    {
                        setFishDead(keyList[i]);
                    }
                }
                //局部炸弹
                else if (fishDeadArray[j].nFishType == (byte)gameConfig.FishType.special_01_jubuzhadan)
                {
                    MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.jubuzhadan);
                    // This check is always true here, because the outer test already required the
                    // id. It removes the bomb fish before its listed victims.
                    if (fishTable.ContainsKey(fishDeadArray[j].nFishid))
                    {
                        setFishDead(fishDeadArray[j].nFishid);  //该炸弹鱼也被删掉
                    }
                    // Only the first bombNum entries of bombFishDeadArray are read, and ids
                    // already gone are skipped.
                    for (int i = 0; i < bombNum; i++)
                    {
                        if (fishTable.ContainsKey(bombFishDeadArray[i].nFishid))
                        {
                            setFishDead(bombFishDeadArray[i].nFishid);
                        }
                    }
                }
                else if (fishTable.ContainsKey(fishDeadArray[j].nFishid))
                {
                    // Ordinary fish play their own configured death sound.
                    MonoSingleton<soundManager>.Instance.playkillFishSound(fishTable[fishDeadArray[j].nFishid].fishDeadSound);
                    setFishDead(fishDeadArray[j].nFishid);
                }
            }
        }
    }

    /// <summary>
    /// Only two cases get a particle and camera shake: a jubuzhadan bomb (shorter 0.6 wait) and
    /// types at or above FISH_ICE_SMALLEST (1.2 wait). Other types spawn nothing.
    /// </summary>
    private void playFishDeadParticle(int fishtype, Vector3 pos)
    {
        if (fishtype == (int)gameConfig.FishType.special_01_jubuzhadan)
        {
            Transform partiToSpawn = PoolManager.Pools["particlePool"].Spawn(fishDeadParti[0]);
            partiToSpawn.position = pos;
            partiToSpawn.GetComponent<ParticleSystem>().Play();
            partiToSpawn.GetComponent<underUIParticle>().waitPlayEnd(0.6f);
            mCameraShake.ShakeCamera = true;
        }
        else if (fishtype >= (int)fishType.FISH_ICE_SMALLEST)
        {
            // The particle is a pooled spawn. waitPlayEnd is given the wait time passed in for
            // that type.
            Transform partiToSpawn = PoolManager.Pools["particlePool"].Spawn(fishDeadParti[1]);
            partiToSpawn.position = pos;
            partiToSpawn.GetComponent<ParticleSystem>().Play();
            partiToSpawn.GetComponent<underUIParticle>().waitPlayEnd(1.2f);
            mCameraShake.ShakeCamera = true;
        }
    }

    /// <summary>
    /// Precondition: fishId must be in fishTable, or the indexer throws KeyNotFoundException.
    /// Callers check ContainsKey first.
    /// </summary>
    public void setFishDead(int fishId)
    {
        // In the guide state the guide data manager is also handed the fish's transform before the
        // fish is removed.
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
        {
            StartCoroutine(Singleton<GuideDataMgr>.Instance.GetFish(fishTable[fishId].transform,false));
        }
        // Special markers are hidden before dieFromHit, and the table entry is dropped last so
        // that the lookups above still succeed.
        fishTable[fishId].hideSpecialHandle();

        fishTable[fishId].dieFromHit();
        fishTable.Remove(fishId);
    }

    /// <summary>
    /// flag 0 locks the fish for the desk's lock bar and shows its targetFrame. Any other flag
    /// unlocks it. Nothing happens if the fish is unknown or has no targetFrame child.
    /// </summary>
    public void hanleLockFish(int deskIndex, int fishId, int flag)
    {
        if (fishTable.ContainsKey(fishId))
        {
            // The frame child doubles as a gate: fish prefabs without it cannot be locked or
            // unlocked here.
            Transform frameTran = fishTable[fishId].transform.FindChild("targetFrame");

            if (frameTran != null)
            {
                if (flag == 0)//锁定！
                {                    
                    if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
                    {
                        GuideBulletManager.Instance.LockBars[deskIndex].setLockFish(fishTable[fishId]);
                        frameTran.gameObject.SetActive(true);
                        // In the guide state the frame is also passed to the guide panel's
                        // highlight coroutine under the maskFish layer.
                        StartCoroutine(GuidePanelUI.Instance.ShowHight(frameTran.gameObject, emGuideLayer.maskFish));
                    }
                    else
                    {
                        bulletManager.Instance.LockBars[deskIndex].setLockFish(fishTable[fishId]);
                        frameTran.gameObject.SetActive(true);
                    }
                    
                }
                else
                {
                    if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
                    {
                        GuideBulletManager.Instance.LockBars[deskIndex].setLockFish(null);
                        // The frame stays visible while any of the four LockFishId slots still
                        // holds this fish, because another desk may still be targeting it.
                        int i = 0;
                        for (i = 0; i < 4; ++i)
                        {
                            if (GuideBulletManager.Instance.LockFishId[i] == fishId)
                                break;
                        }
                        // i reaches 4 only when the loop found no slot with this fish, so only
                        // then is the frame hidden.
                        if (i == 4)
                            frameTran.gameObject.SetActive(false);
                    }
                    else
                    {
                        bulletManager.Instance.LockBars[deskIndex].setLockFish(null);
                        int i = 0;
                        for (i = 0; i < 4; ++i)
                        {
                            if (bulletManager.Instance.LockFishId[i] == fishId)
                                break;
                        }
                        if (i == 4)
                            frameTran.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike hanleLockFish, this never shows or hides the targetFrame; it only points the desk's
    /// lock bar at a fish or clears it.
    /// </summary>
    public void	toggleLockBar(int deskIndex,int fishId, int flag)
    {
        // Clearing does not need the fish to exist, so it works for ids already removed from the
        // table.
        if (flag != 0)//取消锁
        {
            if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
            {
                GuideBulletManager.Instance.LockBars[deskIndex].setLockFish(null);
            }
            else
            {
                bulletManager.Instance.LockBars[deskIndex].setLockFish(null);
            }

        }
        else if (fishTable.ContainsKey(fishId))
        {
            // Locking still requires the fish to have a targetFrame child, matching the rule in
            // hanleLockFish.
            Transform frameTran = fishTable[fishId].transform.FindChild("targetFrame");

            if (frameTran != null)
            {
                if (mGameInfo.CurrentState == gameConfig.GameState.OnGuide)
                {
                    GuideBulletManager.Instance.LockBars[deskIndex].setLockFish(fishTable[fishId]);
                }
                else
                {
                    bulletManager.Instance.LockBars[deskIndex].setLockFish(fishTable[fishId]);
                }
            }
		}
		
	}

    /// <summary>
    /// Fish whose tween is paused are stopped, despawned and removed. Every other fish has its
    /// speed changed to 5.
    /// </summary>
    public void letFishFastMove()
    {
        List<int> keyList = new List<int>();
        foreach (KeyValuePair<int, fishObject> pair in fishTable)
        {
            hoMove hm = pair.Value.Hm;
            // Paused fish are despawned straight to the pool instead of through setFishDead, so no
            // death effect or sound plays.
            if (hm.tween.isPaused)//定住的鱼需要被删除
            {
                keyList.Add(pair.Key);
                hm.Stop();
                pair.Value.hideSpecialHandle();
                PoolManager.Pools["fishPool"].Despawn(hm.transform);
            }
            else
            {
                hm.ChangeSpeed(5);
            }
        }
        // Removal is deferred to this second loop so the dictionary is not changed during the
        // foreach above.
        foreach (int key in keyList)
        {
            fishTable.Remove(key);
        }
    }
    /// <summary>
    /// index picks the same slot in circles, inCircles and arrows. The frame must have children
    /// named circle, inCircle and arrow0 to arrow3.
    /// </summary>
    public void setTargetFrameColor(Transform trans, int index)
    {
        trans.FindChild("circle").GetComponent<SpriteRenderer>().sprite = circles[index];
        trans.FindChild("inCircle").GetComponent<SpriteRenderer>().sprite = inCircles[index];
        for (int i = 0; i < 4; i++)
        {
            trans.FindChild("arrow" + i).GetComponent<SpriteRenderer>().sprite = arrows[index];
        }
    }

    /// <summary>
    /// Spawns fishnum fish of one type. Each fish's path column and start delay come from
    /// GroupPathConfig.table indexed by fishnum. fishpathtype selects one of the four group kinds
    /// and must be 0 to 3.
    /// </summary>
    private void spawnGroupFish(MsgEntityNewFish fishInfo)
    {
        Transform fishToSpawn;
        hoMove hm;

        for (int j = 0; j < fishInfo.fishnum; j++)
        {
            // The pooled prefab gets the gold or original texture swap according to the global
            // texture mode; in any other mode it is left unchanged.
            fishToSpawn = PoolManager.Pools["fishPool"].Spawn(fishTypes[fishInfo.fishtype]);
            if (Global.Instance.g_emType == emFishTexType.em_Type_Gold2OriTex)
            {
                fishTexMgr.Instance.Gold2OriTex(fishToSpawn, fishInfo.fishtype);

            }
            else if (Global.Instance.g_emType == emFishTexType.em_Type_Ori2GoldTex)
            {
                fishTexMgr.Instance.Ori2GoldTex(fishToSpawn, fishInfo.fishtype);
            }
            // The fish is parked at x = -100 before the path takes over.
            fishToSpawn.position = Vector3.left * 100;
            hm = fishToSpawn.GetComponent<hoMove>();
            // pathIndex must be 0 to 4, the column range of groupPaths.
            hm.pathContainer = groupPaths[fishInfo.fishpathtype,gameConfig.GroupPathConfig.table[fishInfo.fishnum][j].pathIndex];
            // One stop entry per waypoint. Only the first is set, giving a delay at the start of
            // the path.
            hm.StopAtPoint = new float[hm.pathContainer.waypoints.Length];
            // Example: stopAtStart 2 with waitTime 0.5 for this type gives a 1.0 delay at the
            // first waypoint, so fish in the same group set off at staggered times.
            hm.StopAtPoint[0] = gameConfig.GroupPathConfig.table[fishInfo.fishnum][j].stopAtStart * gameConfig.GroupPathConfig.waitTime[(int)fishInfo.fishtype];

            // Ids are consecutive from fishid and wrap modulo 10000, so fishid 9999 with three
            // fish gives 9999, 0 and 1.
            fishToSpawn.GetComponent<fishObject>().init((fishInfo.fishid + j) % 10000, fishInfo.basebeilv, (gameConfig.FishType)fishInfo.fishtype, hm, fishInfo.daojutype, -1, -1, true);
            fishTable.Add((fishInfo.fishid + j) % 10000, fishToSpawn.GetComponent<fishObject>());
            hm.StartMove();
            // This is set after StartMove. The message option at the last waypoint (index Length -
            // 1) gets dieFromEnd as its message.
            MessageOptions messOptions = hm.GetMessageOption(hm.pathContainer.waypoints.Length - 1, 0);
            messOptions.message[0] = "dieFromEnd";
            doSpecialHandle(fishToSpawn, fishInfo.daojutype,fishInfo.fishtype);
        }
    }

    /// <summary>
    /// Spawns one fish on normalPaths[fishpathtype - 4], so fishpathtype must be 4 to 63. Example:
    /// 4 picks middle/path0 and 41 picks large/path0.
    /// </summary>
    private void spawnNormalFish(MsgEntityNewFish fishInfo)
    {
        Transform fishToSpawn;
        byte normalFishType= fishInfo.fishtype;
        // A special_03_dabaozha fish is shown and typed as its fishsmalltype. The original
        // fishtype is passed to init as the special type, and that is what handleFishDead later
        // reads back.
        if (fishInfo.fishtype == (byte)gameConfig.FishType.special_03_dabaozha)
        {
            normalFishType = (byte)fishInfo.fishsmalltype;
            fishToSpawn = PoolManager.Pools["fishPool"].Spawn(fishTypes[fishInfo.fishsmalltype]);
        }
        else
        {
            fishToSpawn = PoolManager.Pools["fishPool"].Spawn(fishTypes[fishInfo.fishtype]);
        }

        if (Global.Instance.g_emType == emFishTexType.em_Type_Gold2OriTex)
        {
            fishTexMgr.Instance.Gold2OriTex(fishToSpawn, normalFishType);
        }
        else if (Global.Instance.g_emType == emFishTexType.em_Type_Ori2GoldTex)
        {
            fishTexMgr.Instance.Ori2GoldTex(fishToSpawn, normalFishType);
        }
        fishToSpawn.position = Vector3.left * 100;
        hoMove hm = fishToSpawn.GetComponent<hoMove>();
        hm.pathContainer = normalPaths[fishInfo.fishpathtype - 4];
        if (fishInfo.fishtype == (byte)gameConfig.FishType.special_03_dabaozha)
        {
            fishToSpawn.GetComponent<fishObject>().init(fishInfo.fishid, fishInfo.basebeilv, (gameConfig.FishType)fishInfo.fishsmalltype, hm, fishInfo.daojutype, fishInfo.fishtype, -1, true);
        }
        else
        {
            fishToSpawn.GetComponent<fishObject>().init(fishInfo.fishid, fishInfo.basebeilv, (gameConfig.FishType)fishInfo.fishtype, hm, fishInfo.daojutype, -1, -1, true);
        }
        // Normal fish keep the server id unchanged, with no modulo.
        fishTable.Add(fishInfo.fishid, fishToSpawn.GetComponent<fishObject>());
        hm.StartMove();
        MessageOptions messOptions = hm.GetMessageOption(hm.pathContainer.waypoints.Length - 1, 0);
        messOptions.message[0] = "dieFromEnd";
        //绘制金币赔率
        if (fishInfo.fishtype == (int)gameConfig.FishType.special_05_jinbiyu)
        {
            // The coin fish's odds child shows basebeilv as text. doSpecialHandle then makes that
            // child visible.
            fishToSpawn.FindChild("odds").FindChild("coinText").GetComponent<tk2dTextMesh>().text = fishInfo.basebeilv.ToString();
        }
        doSpecialHandle(fishToSpawn, fishInfo.daojutype, fishInfo.fishtype);
    }

    /// <summary>
    /// Spawns three fish of fishsmalltype on one normal path. Their ids are fishid, fishid+1 and
    /// fishid+2 modulo 10000, which is the set the chain branch of handleFishDead kills together.
    /// </summary>
    private void spawnChainFish(MsgEntityNewFish fishInfo)
    {
        Transform fishToSpawn;
        hoMove hm;
        for (int i = 0; i < 3; i++)
        {
            fishToSpawn = PoolManager.Pools["fishPool"].Spawn(fishTypes[fishInfo.fishsmalltype]);
            if (Global.Instance.g_emType == emFishTexType.em_Type_Gold2OriTex)
            {
                fishTexMgr.Instance.Gold2OriTex(fishToSpawn, (byte)fishInfo.fishsmalltype);

            }
            else if (Global.Instance.g_emType == emFishTexType.em_Type_Ori2GoldTex)
            {
                fishTexMgr.Instance.Ori2GoldTex(fishToSpawn, (byte)fishInfo.fishsmalltype);
            }
            fishToSpawn.position = Vector3.left * 100;
            hm = fishToSpawn.GetComponent<hoMove>();
            hm.pathContainer = normalPaths[fishInfo.fishpathtype - 4];

            hm.StopAtPoint = new float[hm.pathContainer.waypoints.Length];
            // Start delays are 0, 1.3 and 2.6, so the three fish follow each other along the same
            // path.
            hm.StopAtPoint[0] = 1.3f * i;
            // The last argument passes the first fish's id to each of the three fish, the same
            // value for all of them.
            fishToSpawn.GetComponent<fishObject>().init((fishInfo.fishid + i) % 10000, fishInfo.basebeilv, (gameConfig.FishType)fishInfo.fishsmalltype, hm, fishInfo.daojutype, fishInfo.fishtype, fishInfo.fishid, true);
            fishTable.Add((fishInfo.fishid + i) % 10000, fishToSpawn.GetComponent<fishObject>());
            hm.StartMove();
            MessageOptions messOptions = hm.GetMessageOption(hm.pathContainer.waypoints.Length - 1, 0);
            messOptions.message[0] = "dieFromEnd";
            doSpecialHandle(fishToSpawn, fishInfo.daojutype, fishInfo.fishtype);
        }
    }

    /// <summary>
    /// propType -1 means no prop. The special type adds at most one of the chain or similar
    /// markers, and the odds marker is tested on its own.
    /// </summary>
    private void doSpecialHandle(Transform trans, int propType, int specialType)//根据随鱼出现的道具，进行特殊渲染
    {
        Transform marker;
        if (propType != -1)
        {
            // Bomb props replace the fish's own tk2d sprite with "attribute" plus the prop number.
            // Other props switch on a separate attribute child instead.
            if (Util.IsBombProp(propType))
            {
                tk2dSprite ts = trans.gameObject.GetComponent<tk2dSprite>();
                ts.SetSprite("attribute" + propType);
            }
            else
            {
                marker = trans.FindChild("attribute");
                if (marker != null)
                {
                    marker.gameObject.SetActive(true);
                    marker.GetComponent<SpriteRenderer>().sprite = GetPropSprite(propType);

                }
            }
        }
        
        // Each marker child is optional; a prefab without it is left as is.
        if (specialType == (byte)gameConfig.FishType.special_04_lianjiran)
        {
            marker = trans.FindChild("chain");
            if (marker != null)
            {
                marker.gameObject.SetActive(true);
            }
        }
        else if (specialType == (byte)gameConfig.FishType.special_03_dabaozha)
        {
            marker = trans.FindChild("similar");
            if (marker != null)
            {
                marker.gameObject.SetActive(true);
            }
        }

        if (specialType == (byte)gameConfig.FishType.special_05_jinbiyu)
        {
            marker = trans.FindChild("odds");
            if (marker != null)
            {
                marker.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Prop 14 shares sprite slot 5. Every other value is used directly as the index, so props must
    /// be long enough for the largest prop type.
    /// </summary>
    private Sprite GetPropSprite(int propType)
    {
        switch (propType)
        {
            case 14://photo fish
                propType = 5;
                break;
            default:break;
        }
        return props[propType];
    }

    /// <summary>
    /// Maps bomb prop types 41 to 45 onto animation slots 0 to 4. Any other value is used directly
    /// as the index.
    /// </summary>
    public tk2dSpriteAnimation GetSpriteAnimation(int propType)
    {
        switch (propType)
        {
            case 41://BOMB_WAVE
                propType = 0;
                break;
            case 42://BOMB_LONG
                propType = 1;
                break;
            case 43://BOMB_CIRCLE
                propType = 2;
                break;
            case 44://BOMB_TEN
                propType = 3;
                break;
            case 45://BOMB_BULLET
                propType = 4;
                break;
            default:break;
        }

        return propAnims[propType];
    }

    /// <summary>
    /// Spawns one fish of fishType on each given path with consecutive ids from startId. startId is
    /// passed by ref, so the caller gets the next free id back.
    /// </summary>
    public void spawnTideNormalFish(int tideType/*-1负数,1,2固定鱼*/, PathManager[] paths, gameConfig.FishType fishType, ref int startId,int propType, int specialType = -1, bool bHalfOdds = false)
    {
        Transform fishToSpawn;
        hoMove hm;
        for (int i = 0; i < paths.Length; i++)
        {
            fishToSpawn = PoolManager.Pools["fishPool"].Spawn(fishTypes[(int)fishType]);
            if (Global.Instance.g_emType == emFishTexType.em_Type_Gold2OriTex)
            {
                fishTexMgr.Instance.Gold2OriTex(fishToSpawn, (byte)fishType);
            }
            else if (Global.Instance.g_emType == emFishTexType.em_Type_Ori2GoldTex)
            {
                fishTexMgr.Instance.Ori2GoldTex(fishToSpawn,(byte)fishType);
            }
            fishToSpawn.position = Vector3.left * 100;
            hm = fishToSpawn.GetComponent<hoMove>();
            // tideType 2 sets speed 20 only for little_03_jinqiangyu and little_05_xiaochouyu. -1
            // sets speed 10 for all fish. Any other value keeps the prefab's speed.
            if (tideType == 2)
            {
                if (fishType == gameConfig.FishType.little_03_jinqiangyu || fishType == gameConfig.FishType.little_05_xiaochouyu)
                {
                    hm.speed = 20;
                }
            }
            else if (tideType == -1)
            {
                hm.speed = 10;
            }
            hm.pathContainer = paths[i];
            int odds=gameConfig.FishData.fishOdds[(int)fishType];
            // Halving truncates toward zero, so base odds 15 become 7.
            if (bHalfOdds)
                odds=(int)(odds*0.5f);
            // Odds come from the FishData table for this type instead of a server value.
            fishToSpawn.GetComponent<fishObject>().init(startId,odds , fishType, hm, propType, specialType, -1, true);
            fishTable.Add(startId, fishToSpawn.GetComponent<fishObject>());

            hm.StartMove();
            MessageOptions messOptions = hm.GetMessageOption(hm.pathContainer.waypoints.Length - 1, 0);
            messOptions.message[0] = "dieFromEnd";
            doSpecialHandle(fishToSpawn, propType,specialType);
            // Example: startId 9998 with three paths gives ids 9998, 9999 and 0, and leaves
            // startId at 1.
            startId++;
            if (startId == 10000) 
                startId = 0;
        }
    }

    /// <summary>
    /// Spawns three chained fish on one path with no prop, all tagged special_04_lianjiran, and
    /// advances the caller's startId the same way as spawnTideNormalFish.
    /// </summary>
    public void spawnTideChainFish(PathManager path, gameConfig.FishType fishType, ref int startId,bool bHalfOdds=false)
    {
        Transform fishToSpawn;
        hoMove hm;
        // The group id is the first fish's id, kept before startId advances, so all three fish
        // share it.
        int groupId = startId;
        for (int i = 0; i < 3; i++)
        {
            fishToSpawn = PoolManager.Pools["fishPool"].Spawn(fishTypes[(int)fishType]);
            
            if (Global.Instance.g_emType == emFishTexType.em_Type_Gold2OriTex)
            {
                fishTexMgr.Instance.Gold2OriTex(fishToSpawn, (byte)fishType);

            }
            else if (Global.Instance.g_emType == emFishTexType.em_Type_Ori2GoldTex)
            {
                fishTexMgr.Instance.Ori2GoldTex(fishToSpawn, (byte)fishType);
            }
            fishToSpawn.position = Vector3.left * 100;
            hm = fishToSpawn.GetComponent<hoMove>();
            hm.pathContainer = path;

            hm.StopAtPoint = new float[hm.pathContainer.waypoints.Length];
            // Start delays are 0, 0.7 and 1.4, a tighter spacing than the 1.3 step in
            // spawnChainFish.
            hm.StopAtPoint[0] = 0.7f * i;
            int odds = gameConfig.FishData.fishOdds[(int)fishType];
            if (bHalfOdds)
                odds = (int)(odds * 0.5f);
            fishToSpawn.GetComponent<fishObject>().init(startId, odds, fishType, hm, -1, (int)gameConfig.FishType.special_04_lianjiran, groupId, true);
            fishTable.Add(startId, fishToSpawn.GetComponent<fishObject>());
            hm.StartMove();
            MessageOptions messOptions = hm.GetMessageOption(hm.pathContainer.waypoints.Length - 1, 0);
            messOptions.message[0] = "dieFromEnd";
            doSpecialHandle(fishToSpawn, -1,(int)gameConfig.FishType.special_04_lianjiran);
            startId++;
            if (startId == 10000) 
                startId = 0;
        }
    }
}
