/*
 * Runs fish tide events. A tide start plays a sound and pops up the title banner, then a coroutine
 * chain clears the field and spawns timed waves of fish along preset path groups through the fish
 * manager. Start picks a scenery row that decides which fish type list each tide uses, tilts
 * several path groups when fishObject.isReverse is set, and shows a countdown label in Wait mode.
 * handleTideEnd stops every running coroutine of this component, spawners included, before
 * clearing again. startId is passed by ref to every spawn call, so any change the fish manager
 * makes to it carries into the next call of that coroutine.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// 鱼潮管理
/// </summary>
public class tideFishManager : MonoSingleton<tideFishManager>
{
    private fishManager mFmr;

    private gameInfo mGameInfo = gameInfo.getInstance();

    /// <summary>
    /// Row index into the type tables: 1 when CurrentSceneIndex is above 0, otherwise 0. It is set
    /// in Start, so a tide started before Start runs would use row 0.
    /// </summary>
    private int sceneryType;

    private UILabel modelTip;

    private GameObject modelTitle;

    public PathManager[] largeFishPath;

    public PathManager[] cruiseTidePaths;

    public PathManager[] crossTidePaths;

    public PathManager[] similarFishPath;

    public PathManager[] similarTidePaths;

    public PathManager chainTidePaths;

    /// <summary>
    /// Each entry is one wave of three small-fish rows. Both rows have 8 entries, so a cruise tide
    /// runs 8 waves, or 24 rows.
    /// </summary>
    private readonly int[][] cruiseTideSmallTypes = {new []{7, 9, 11, 12, 7, 9, 11, 12}, new []{6, 7, 10, 12, 6, 7, 10, 12}};

    /// <summary>
    /// Indexed by sceneryType. One of these large fish opens every cruise wave.
    /// </summary>
    private readonly int[] cruiseTideLargeTypes = {13, 15};

    /// <summary>
    /// Row 1 has 7 entries, so scenery 1 gets 21 cross rows, about 46 s at 2.2 s per row.
    /// </summary>
    private readonly int[][] crossTidefishTypes = {new[] {6, 8, 10, 11, 6, 8, 10, 11}, new[] {6, 6, 7, 8, 9, 10, 11}};

    private readonly int[][] similarTidefishTypes = {new[] {3, 5, 7, 9, 11, 12}, new[] {6, 7, 8, 9, 10, 11, 12}};

    /// <summary>
    /// One chain spawn per entry: row 1 gives 14 spawns 2.5 s apart, about 35 s.
    /// </summary>
    private readonly int[][] chainTidefishTypes = { new[] { 6, 8, 10, 11, 6, 8, 10, 11 }, new[] { 6, 7, 8, 9, 10, 11, 12, 6, 7, 8, 9, 10, 11, 12 } };

    /// <summary>
    /// Reset on every tide start and true only when the scene index is 4. It is passed to every
    /// spawn call.
    /// </summary>
    private bool m_bHalfOdds = false;

    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        mFmr = MonoSingleton<fishManager>.Instance;
        // Only the X angle is forced to -60 and Y and Z are kept. The large-fish and cruise paths
        // are left as they are.
        if (fishObject.isReverse)
        {
            for (int i = 0; i < crossTidePaths.Length; i++)
            {
                crossTidePaths[i].transform.localEulerAngles = new Vector3(-60f, crossTidePaths[i].transform.localEulerAngles.y, crossTidePaths[i].transform.localEulerAngles.z);
            }
            for (int i = 0; i < similarFishPath.Length; i++)
            {
                similarFishPath[i].transform.localEulerAngles = new Vector3(-60f, similarFishPath[i].transform.localEulerAngles.y, similarFishPath[i].transform.localEulerAngles.z);
            }
            for (int i = 0; i < similarTidePaths.Length; i++)
            {
                similarTidePaths[i].transform.localEulerAngles = new Vector3(-60f, similarTidePaths[i].transform.localEulerAngles.y, similarTidePaths[i].transform.localEulerAngles.z);
            }
            chainTidePaths.transform.localEulerAngles = new Vector3(-60f, chainTidePaths.transform.localEulerAngles.y, chainTidePaths.transform.localEulerAngles.z);
        }
        sceneryType = (mGameInfo.CurrentSceneIndex > 0) ? 1 : 0;
        modelTitle = transform.FindChild("modelTitle").gameObject;
        modelTitle.gameObject.SetActive(false);
        modelTip = transform.FindChild("modelTip").GetComponent<UILabel>();
        if (mGameInfo.CurrentModel == gameConfig.GameModel.Wait)
        {
            modelTip.gameObject.SetActive(true);
            StartCoroutine(countDown(mGameInfo.TideLeftTime));
        }
        else
        {
            modelTip.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The label is updated every 0.5 s and shows the truncated remaining seconds. For example,
    /// starting from 3.2 the first tick leaves 2.7 and shows 2. The label is hidden once time
    /// reaches 0 or below.
    /// </summary>
    private IEnumerator countDown(float time)
    {
        while (time > 0f)
        {
            yield return new WaitForSeconds(0.5f);
            time -= 0.5f;
            modelTip.text = Util.LoadStringCsvFromDict(4017) + (int)time;
        }
        modelTip.gameObject.SetActive(false);
    }
    private void Update()
    {

    }

    /// <summary>
    /// A tideType with no matching case still plays the sound and shows the banner, but spawns
    /// nothing. The banner grows from zero to its current scale over 0.7 s.
    /// </summary>
    public void handleTideStart(byte tideType, int startId)
    {
		m_bHalfOdds = false;
		if (gameInfo.getInstance().CurrentSceneIndex == 4)
		{
			m_bHalfOdds = true;
		}

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.ComeGroupFish, 1.0f);
        modelTitle.gameObject.SetActive(true);
        iTween.ScaleFrom(modelTitle.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.7f, "easetype", iTween.EaseType.easeOutSine));

        switch ((gameConfig.FishTideModel)tideType)
        {
            case gameConfig.FishTideModel.Cruise:
                StartCoroutine(triggerCruiseTide(startId));
                break;
            case gameConfig.FishTideModel.Cross:
                StartCoroutine(triggerCrossTide(startId));
                break;
            case gameConfig.FishTideModel.Similar:
                StartCoroutine(triggerSimilarTide(startId));
                break;
            case gameConfig.FishTideModel.Chain:
                StartCoroutine(triggerChainTide(startId));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// StopAllCoroutines also halts the countdown, any clearing in progress and any spawner midway
    /// through its waves. The clear that follows uses isStart false, so it blocks firing for 5 s
    /// without touching the banner or the mode.
    /// </summary>
    public void handleTideEnd()
    {
        if (modelTip.gameObject.activeSelf)
        {
            modelTip.gameObject.SetActive(false);
        }
        mGameInfo.CurrentModel = gameConfig.GameModel.Normal;
        StopAllCoroutines();
		StartCoroutine(waitClearFish(false));
    }

    /// <summary>
    /// With isStart true, the sequence waits 2 s, hurries the fish on screen away and blocks firing
    /// for 5 s. It then shrinks the banner and sets the mode to Tide, so spawning begins about 7 s
    /// after handleTideStart.
    /// </summary>
    private IEnumerator waitClearFish(bool isStart)
    {
        Global.Instance.IsStopFire = true;
        if (isStart)
        {
            yield return new WaitForSeconds(2.0f);
        }
        MonoSingleton<fishManager>.Instance.letFishFastMove();
        yield return new WaitForSeconds(5.0f);
		Global.Instance.IsStopFire = false;

        if (isStart)
        {
            // iTween calls modelTitleScaleEnd on this object by name when the shrink finishes.
            iTween.ScaleTo(modelTitle.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.7f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "modelTitleScaleEnd", "oncompletetarget", gameObject));
            mGameInfo.CurrentModel = gameConfig.GameModel.Tide;
        }
    }

    private void modelTitleScaleEnd()
    {
        // ScaleTo leaves the banner at zero scale. Restoring it to one lets the next ScaleFrom
        // animate from zero up to full size.
        modelTitle.transform.localScale = Vector3.one;
        modelTitle.SetActive(false);
    }

    private IEnumerator triggerCruiseTide(int startId)
    {
        // The yield waits for the clearing to finish. The spawner is then started on its own, and
        // this coroutine ends without waiting for it.
        yield return StartCoroutine(waitClearFish(true));
        StartCoroutine(spawnCruiseFishs(startId));
    }

    private IEnumerator triggerCrossTide(int startId)
    {
        yield return StartCoroutine(waitClearFish(true));
        StartCoroutine(spawnCrossFishs(startId));
    }

    private IEnumerator triggerSimilarTide(int startId)
    {
        yield return StartCoroutine(waitClearFish(true));
        StartCoroutine(spawnSimilarFishs(startId));
    }

    private IEnumerator triggerChainTide(int startId)
    {
        yield return StartCoroutine(waitClearFish(true));
        StartCoroutine(spawnChainFishs(startId));
    }

    /// <summary>
    /// Each wave spawns one large fish on largeFishPath at once, then three rows of the same small
    /// type 2.2 s apart. Scenery 0 gives 8 waves of 3 rows, about 52.8 s.
    /// </summary>
    private IEnumerator spawnCruiseFishs(int startId)
    {
        int smallFishTypeIndex = 0;
        int smallFishTypeCount = cruiseTideSmallTypes[sceneryType].Length;
        int rowCount = 0;
        while (smallFishTypeIndex < smallFishTypeCount)
        {
            mFmr.spawnTideNormalFish(0, largeFishPath, (gameConfig.FishType)cruiseTideLargeTypes[sceneryType], ref startId, -1, -1, m_bHalfOdds);
            while (rowCount < 3)
            {
                mFmr.spawnTideNormalFish(0, cruiseTidePaths, (gameConfig.FishType)cruiseTideSmallTypes[sceneryType][smallFishTypeIndex], ref startId, -1, -1, m_bHalfOdds);
                yield return new WaitForSeconds(2.2f);
                rowCount++;
            }
            rowCount = 0;
            smallFishTypeIndex++;
        }
    }

    private IEnumerator spawnCrossFishs(int startId)
    {
        int fishTypeIndex = 0;
        int fishTypeCount = crossTidefishTypes[sceneryType].Length;
        int rowCount = 0;
        while (fishTypeIndex < fishTypeCount)
        {
            while (rowCount < 3)
            {
                mFmr.spawnTideNormalFish(1, crossTidePaths, (gameConfig.FishType)crossTidefishTypes[sceneryType][fishTypeIndex], ref startId, 4, -1, m_bHalfOdds);
                yield return new WaitForSeconds(2.2f);
                rowCount++;
            }
            rowCount = 0;
            fishTypeIndex++;
        }
    }

    private IEnumerator spawnSimilarFishs(int startId)
    {
        int fishTypeIndex = 0;
        int fishTypeCount = similarTidefishTypes[sceneryType].Length;
        int rowCount = 0;
        while (fishTypeIndex < fishTypeCount)
        {
            // Each wave opens with one fish on similarFishPath that carries special_03_dabaozha in
            // the sixth argument. It is followed by three plain rows of the same type on
            // similarTidePaths.
            mFmr.spawnTideNormalFish(2, similarFishPath, (gameConfig.FishType)similarTidefishTypes[sceneryType][fishTypeIndex], ref startId, -1, (int)gameConfig.FishType.special_03_dabaozha, m_bHalfOdds);
            while (rowCount < 3)
            {
                mFmr.spawnTideNormalFish(2, similarTidePaths, (gameConfig.FishType)similarTidefishTypes[sceneryType][fishTypeIndex], ref startId, -1, -1, m_bHalfOdds);
                yield return new WaitForSeconds(2.2f);
                rowCount++;
            }
            rowCount = 0;
            fishTypeIndex++;
        }
    }

    private IEnumerator spawnChainFishs(int startId)
    {
        int fishTypeIndex = 0;
        int fishTypeCount = chainTidefishTypes[sceneryType].Length;
        while (fishTypeIndex < fishTypeCount)
        {
            // Unlike the other tides, this one makes a single spawn per type on the one chain
            // path, with no inner rows.
            mFmr.spawnTideChainFish(chainTidePaths, (gameConfig.FishType)chainTidefishTypes[sceneryType][fishTypeIndex], ref startId, m_bHalfOdds);
            yield return new WaitForSeconds(2.5f);
            fishTypeIndex++;
        }
    }
}
