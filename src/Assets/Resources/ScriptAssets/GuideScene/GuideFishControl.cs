/*
 * Feeds scripted fish into the guide scene through fishManager.handleNewFish. Start looks up the
 * manager singletons, fills four fish message templates and starts only the third spawner
 * coroutine. Each spawner changes its template's id and path in place, then passes the template
 * on. Spawning happens only while isPause is true. The third spawner clears that flag itself after
 * six fish and calls GuideDataMgr.StopOrResumeFishMove(false).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MileZa.Net;

public class GuideFishControl : MonoSingleton<GuideFishControl>
{
    fishManager mFmr;
    bulletManager mBmr;
    animationManager mAnr;
    gameInfo mGameInfo = gameInfo.getInstance();

    public PathManager[] stepOnePath;
    public PathManager[] stepTwoPath;

    int stepOneFishCount = 4;
    int stepTwoFishCount = 2;
    int fishStartId;
    int currentStep;
    int lockFireCount;
    int currentTargetFishId;
    public bool isPause = true;
    /// <summary>
    /// Each template is one object reused for every spawn of its kind; its fields are overwritten
    /// before each handleNewFish call.
    /// </summary>
    MsgEntityNewFish fishInfo1 = new MsgEntityNewFish();
    MsgEntityNewFish fishInfo2 = new MsgEntityNewFish();
    MsgEntityNewFish fishInfo3 = new MsgEntityNewFish();
    MsgEntityNewFish fishInfo4 = new MsgEntityNewFish();
    void Start()
    {
        mFmr = MonoSingleton<fishManager>.Instance;
        mAnr = animationManager.getInstance();
        mBmr = MonoSingleton<bulletManager>.Instance;
        fishInfo1.fishid = 1000;
        fishInfo1.fishtype = 1;
        fishInfo1.fishnum = 8;
        fishInfo1.daojutype = -1;
        fishInfo1.basebeilv = 1;
        // Random.Range with int arguments excludes the upper bound, so the path type is 0 to 3;
        // the type 11 template below uses fixed path type 4 instead.
        fishInfo1.fishpathtype = (byte)Random.Range(0, 4);

        fishInfo2.fishid = 2000;
        fishInfo2.fishtype = 5;
        fishInfo2.fishnum = 4;
        fishInfo2.daojutype = -1;
        fishInfo2.basebeilv = 1;
        fishInfo2.fishpathtype = (byte)Random.Range(0, 4);

        fishInfo3.fishid = 3000;
        fishInfo3.fishtype = 11;
        fishInfo3.fishnum = 1;
        fishInfo3.daojutype = -1;
        fishInfo3.basebeilv = 1;
        fishInfo3.fishpathtype = 4;

        fishInfo4.fishid = 4000;
        fishInfo4.fishtype = 4;
        fishInfo4.fishnum = 5;
        fishInfo4.daojutype = -1;
        fishInfo4.basebeilv = 1;
        fishInfo4.fishpathtype = (byte)Random.Range(0, 4);

        StartCoroutine(spawnFish3());
    }

    void Update()
    {
    }
    IEnumerator spawnFish1()
    {
        while (true)
        {
            if (isPause)
            {
                // Adding 6 on each spawn gives ids 1006, 1012 and so on, so each fish from this
                // template carries a new id.
                fishInfo1.fishid += 6;
                fishInfo1.fishpathtype = (byte)Random.Range(0, 4);
                mFmr.handleNewFish(fishInfo1);
            }
            yield return new WaitForSeconds(15f);
        }
    }
    IEnumerator spawnFish2()
    {
        while (true)
        {
            if (isPause)
            {
                fishInfo2.fishid += 4;
                fishInfo2.fishpathtype = (byte)Random.Range(0, 4);
                mFmr.handleNewFish(fishInfo2);
            }
            yield return new WaitForSeconds(15f);
        }
    }
    IEnumerator spawnFish3()
    {
        // count tracks spawns, not loop passes, because it only grows while isPause is true.
        int count = 0; 
        while (true)
        {
            if (isPause)
            {
                count++;
                fishInfo3.fishid ++;
                fishInfo3.fishpathtype = 4;
                MonoSingleton<fishManager>.Instance.handleNewFish(fishInfo3);
                // The check fails for counts 1 to 5 and passes on the sixth spawn, about 15
                // seconds after the first. So six type 11 fish (ids 3001 to 3006) appear, and
                // later passes spawn nothing while isPause stays false.
                if (count > 5)
                {
                    isPause = false;
                    Singleton<GuideDataMgr>.Instance.StopOrResumeFishMove(false);
                }
            }
           yield return new WaitForSeconds(3f);
        }
    }
    IEnumerator spawnFish4()
    {
        while (true)
        {
            // Unlike the other spawners, the id advances on every 20-second pass even when nothing
            // spawns.
            fishInfo4.fishid += 5;
            if (isPause)
            {
                fishInfo4.fishpathtype = (byte)Random.Range(0, 4);
                mFmr.handleNewFish(fishInfo4);
            }
            yield return new WaitForSeconds(20f);
        }
    }
}
