/*
 * Keeps fish appearing by handing fishManager made-up new-fish messages on fixed timers. Start
 * caches the managers, fills four message templates and starts four endless coroutines. Each
 * coroutine raises its template's fishid, picks a random path type and passes the template to
 * handleNewFish. stepOne and stepTwo instead spawn tide fish along the inspector-set paths, one
 * per second.
 */
using UnityEngine;
using System.Collections;
using MileZa.Net;

public class loginFishControl : MonoSingleton<loginFishControl> {
    gameInfo mGameInfo = gameInfo.getInstance();
    fishManager mFmr;
    bulletManager mBmr;
    animationManager mAnr;

    public PathManager[] stepOnePath;
    public PathManager[] stepTwoPath;

    /// <summary>
    /// Each template is changed in place by its own coroutine on every spawn, so its fields carry
    /// over from one spawn to the next.
    /// </summary>
    MsgEntityNewFish fishInfo1 = new MsgEntityNewFish();
    MsgEntityNewFish fishInfo2 = new MsgEntityNewFish();
    MsgEntityNewFish fishInfo3 = new MsgEntityNewFish();
    MsgEntityNewFish fishInfo4 = new MsgEntityNewFish();

    

    /// <summary>
    /// Passed by ref to spawnTideNormalFish, so whatever value that call leaves here goes into the
    /// next call.
    /// </summary>
    int fishStartId = 0;
    private int stepOneFishCount = 4;
    private int stepTwoFishCount = 2;

    int currentStep = 0;
    int lockFireCount = 0;

    int currentTargetFishId = 0;
	// Use this for initialization
	void Start () {
        mFmr = fishManager.Instance;
        mAnr = animationManager.getInstance();
        mBmr = bulletManager.Instance;

        // Each coroutine adds fishnum before spawning, so this group sends 1008, 1016 and so on;
        // the other groups step by 4, 1 and 5 from 2000, 3000 and 4000.
        fishInfo1.fishid = 1000;
        fishInfo1.fishtype = 1;
        fishInfo1.fishnum = 8;
        fishInfo1.daojutype = -1;
        fishInfo1.basebeilv = 1;
        // Integer Random.Range excludes its upper bound, so this picks 0 to 3; fishInfo3 picks 4
        // to 38.
        fishInfo1.fishpathtype = (byte)Random.Range(0, 4);

        fishInfo2.fishid = 2000;
        fishInfo2.fishtype = 5;
        fishInfo2.fishnum = 4;
        fishInfo2.daojutype = -1;
        fishInfo2.basebeilv = 1;
        fishInfo2.fishpathtype = (byte)Random.Range(0, 4);

        fishInfo3.fishid = 3000;
        fishInfo3.fishtype = 6;
        fishInfo3.fishnum = 1;
        fishInfo3.daojutype = -1;
        fishInfo3.basebeilv = 1;
        fishInfo3.fishpathtype = (byte)Random.Range(4, 39);

        fishInfo4.fishid = 4000;
        fishInfo4.fishtype = 4;
        fishInfo4.fishnum = 5;
        fishInfo4.daojutype = -1;
        fishInfo4.basebeilv = 1;
        fishInfo4.fishpathtype = (byte)Random.Range(0, 4);

        // Each coroutine spawns at once and then waits 15, 15, 10 or 20 seconds.
        StartCoroutine(spawnFish1());
        StartCoroutine(spawnFish2());
        StartCoroutine(spawnFish3());
        StartCoroutine(spawnFish4());
	}

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator spawnFish1()
    {
        while (true)
        {
            fishInfo1.fishid += 8;
            fishInfo1.fishpathtype = (byte)Random.Range(0, 4);
            mFmr.handleNewFish(fishInfo1);
            yield return new WaitForSeconds(15);
        }
    }


    IEnumerator spawnFish2()
    {
        while (true)
        {
            fishInfo2.fishid += 4;
            fishInfo2.fishpathtype = (byte)Random.Range(0, 4);
            mFmr.handleNewFish(fishInfo2);
            yield return new WaitForSeconds(15);
        }
    }


    IEnumerator spawnFish3()
    {
        while (true)
        {
            fishInfo3.fishid += 1;
            fishInfo3.fishpathtype = (byte)Random.Range(4, 39);
            mFmr.handleNewFish(fishInfo3);
            yield return new WaitForSeconds(10);
        }
    }

    IEnumerator spawnFish4()
    {
        while (true)
        {
            fishInfo4.fishid += 5;
            fishInfo4.fishpathtype = (byte)Random.Range(0, 4);
            mFmr.handleNewFish(fishInfo4);
            yield return new WaitForSeconds(20);
        }
    }
    
    /// <summary>
    /// Sets currentStep to 1, then spawns stepOneFishCount (4) fish of one type along stepOnePath,
    /// one per second.
    /// </summary>
    IEnumerator stepOne()
    {
        currentStep = 1;
        int fishCount = 0;
        while (fishCount < stepOneFishCount)
        {
            mFmr.spawnTideNormalFish(-1, stepOnePath, gameConfig.FishType.middle_07_jianzuiyu, ref fishStartId, -1, -1, false);
            yield return new WaitForSeconds(1);
            ++fishCount;
        }
    }
    
    IEnumerator stepTwo()
    {
        currentStep = 2;
        int fishCount = 0;
        while (fishCount < stepTwoFishCount)
        {
            // Unlike stepOne, this uses stepTwoPath, a different fish type and 4 as the fifth
            // argument, for stepTwoFishCount (2) fish.
            mFmr.spawnTideNormalFish(-1, stepTwoPath, gameConfig.FishType.little_01_xueyu, ref fishStartId, 4, -1, false);
            yield return new WaitForSeconds(1);
            ++fishCount;
        }
    }
    
}
