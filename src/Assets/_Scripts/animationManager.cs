/*
 * Spawns pooled coin, score-text and prop objects for killed fish and hands each to its flyObject,
 * which tweens it toward the player's or a UI icon's position. The batch handleFishDead overload
 * turns each server-reported dead fish into the fishObject instances it affects and passes each to
 * the single-fish overload. coinPositionIndexArray holds a shuffled order of coin offset slots and
 * is reshuffled per fish. fixPos clamps spawn points to a fixed x/z rectangle.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using sg.gf.mina.Entity;

public class animationManager : MonoBehaviour {
    public Transform coinPrefab;
    public Transform coinScorePrefab;
    public Transform propPrefab;
    private gameInfo mGameInfo = gameInfo.getInstance();
    /// <summary>
    /// Desk index of the local user, read once in Start; it stays 0 if UserGameInfo is null then.
    /// </summary>
    private byte ownDeskIndex;
    
    /// <summary>
    /// Shuffled slots into gameConfig.GameData.coinPosition; coin i of a fish uses slot
    /// coinPositionIndexArray[i], so a fish's coins land at distinct offsets.
    /// </summary>
    private int[] coinPositionIndexArray = new int[8];
    /// <summary>
    /// Eight candidate pop heights and, below, fly speeds; each coin picks one of each
    /// independently via Random.Range(0, 9999) % 8.
    /// </summary>
    private float[] popHeight = new float[8] {8f,8.5f,9f,9.5f,10f,10.5f,11f,11.5f};
    private float[] flySpeed = new float[8] {55f,57.5f,60f,62.5f,65f,67.5f,70f,72.5f};
    
	/// <summary>
	/// Assigned in Start, so getInstance returns null until this component has started.
	/// </summary>
	private static animationManager instance = null;
	public static animationManager getInstance()
	{
		return instance;
	}

    void Start()
    {
        instance = this;
        resetRandomArray(coinPositionIndexArray);
        if (mGameInfo.UserGameInfo != null)
        {
            ownDeskIndex = mGameInfo.UserGameInfo.DeskIndex;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    
    /// <summary>
    /// Fills the first Length-1 slots with a random order of 0..Length-2 by a Fisher-Yates draw
    /// over a shrinking range; the last slot is not written. For the 8-slot field, slots 0..6 hold
    /// 0..6.
    /// </summary>
    void resetRandomArray(int[] array)
    {
        Dictionary<int, int> tmpDic = new Dictionary<int, int>();
        
        int tmpCount = array.Length - 1;
        for (int i = 0; i < array.Length - 1; i++)
        {
            int index = UnityEngine.Random.Range(0, 9999) % tmpCount;
            // A key absent from tmpDic still holds its own index; a present key holds the value
            // swapped into it.
            array[i] = tmpDic.ContainsKey(index) ? tmpDic[index] : index;
            // Moves the value at the current last position into the drawn one so it stays
            // selectable as the range shrinks: with tmpCount 7, drawing 3 yields 3 and stores 3→6;
            // with tmpCount 6, drawing 3 again yields 6.
            tmpDic[index] = tmpDic.ContainsKey(tmpCount - 1) ? tmpDic[tmpCount - 1] : tmpCount - 1;
            tmpCount--;
        }
    }
    
    public void handleFishDead(byte deskIndex, fishObject fo, int gunValue, int coinOdds, int getDiamond, int getItemNum = 0, bool self = false)
    {
        Vector3 pos = new Vector3(fo.transform.position.x, gameConfig.GameData.bulletY, fo.transform.position.z);
        Vector3 ownPos;
        int coinNum = gameConfig.GameData.coinNum[(int)fo.Type];
        float coinSize = gameConfig.GameData.coinSize[(int)fo.Type];
        float scoreSize = gameConfig.GameData.scoreSize[(int)fo.Type];
        
        // Outside OnGame the target player icon comes from the GuideScene singleton instead of the
        // game scene.
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
        {
            ownPos = mGameInfo.GameScene.GetUIIconPos(Global.emUIIcon.player, deskIndex);
        }
        else
        {
            ownPos = MonoSingleton<GuideScene>.Instance.GetUIIconPos(Global.emUIIcon.player, deskIndex);
        }
        
        // Fish carrying a bomb prop get no coins or score text.
        if (!Util.IsBombProp(fo.PropType))
        {
            for (int i = 0; i < coinNum; i++)
            {
                Transform coin = PoolManager.Pools["animationPool"].Spawn(coinPrefab);
                coin.localScale = Vector3.one * coinSize;
                // Only the centre is clamped; the slot offset, scaled by coinSize, is added
                // afterwards.
                coin.position = fixPos(pos) + gameConfig.GameData.coinPosition[coinPositionIndexArray[i]] * coinSize;
                coin.eulerAngles = new Vector3(90, 0, 0);
                coin.GetComponent<tk2dSpriteAnimator>().Play("coin");
                coin.GetComponent<flyObject>().showCoinTween(ownPos, popHeight[UnityEngine.Random.Range(0, 9999) % 8], flySpeed[UnityEngine.Random.Range(0, 9999) % 8], deskIndex);
            }
            // Reshuffles so the next fish gets a new slot order.
            resetRandomArray(coinPositionIndexArray);
            Transform scoreText = PoolManager.Pools["animationPool"].Spawn(coinScorePrefab);
            scoreText.localScale = Vector3.one * scoreSize;
            scoreText.eulerAngles = new Vector3(90, 0, 0);
            scoreText.position = fixPos(pos + Vector3.left * 1.5f);
            // Displayed score is fish odds times gun value, e.g. odds 20 with gun 10 shows +200.
            int score = fo.Odds * gunValue;
            scoreText.GetComponent<tk2dTextMesh>().text = "+" + score;
            scoreText.GetComponent<flyObject>().showScoreTween(ownPos);
        }
        
        // The prop animation plays only for a fish carrying a prop when self is true.
        if (fo.PropType != -1 && self)
        {
            Vector3 propOwnPos = ownPos;
            // Types 0 to 3 fly to their own prop icon with count 1, type 4 to the player with
            // getDiamond as count, 14 to the turntable icon, 41 to 45 to the bomb icon; other
            // types fly to the player.
            switch (fo.PropType)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    propOwnPos = mGameInfo.GameScene.GetUIIconPos(Global.emUIIcon.prop, fo.PropType);
                    getItemNum = 1;
                    break;
                case 4:
                    getItemNum = getDiamond;
                    break;
                case 14:
                    propOwnPos = mGameInfo.GameScene.GetUIIconPos(Global.emUIIcon.turnTable, -1);
                    break;
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                    propOwnPos = mGameInfo.GameScene.GetUIIconPos(Global.emUIIcon.bomb, -1);
                    break;
                default:
                    break;
            }
            Transform prop = PoolManager.Pools["animationPool"].Spawn(propPrefab);
            prop.localScale = Vector3.one * 3.0f;
            // Desk indices above 1 get the prop turned 180 degrees about y.
            if (ownDeskIndex > 1)
            {
                prop.eulerAngles = new Vector3(90, 180, 0);
            }
            else
            {
                prop.eulerAngles = new Vector3(90, 0, 0);
            }
            prop.position = fixPos(pos);
            prop.GetComponent<flyObject>().showPropTween(propOwnPos, fo.PropType, deskIndex,getItemNum);
        }
        resetRandomArray(coinPositionIndexArray);
    }

    /// <summary>
    /// Only the first num entries of fishDeadArray and the first bombNum of bombFishDeadArray are
    /// read; fish ids missing from fishTable are skipped.
    /// </summary>
    public void handleFishDead(byte deskIndex, byte num, MinaFish[] fishDeadArray, int gunValue, byte bombNum, MinaFish[] bombFishDeadArray, int getDiamond, int coinOdds = 1, int getItemNum = 0, bool self = false)
    {
        MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.PopCoin);
        Dictionary<int, fishObject> fishTable = MonoSingleton<fishManager>.Instance.fishTable;
        for (int i = 0; i < num; i++)
        {
            if (fishDeadArray[i].nFishType == (int)fishType.FISH_CAIDAI)
            {
                MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);
                for (int j = 0; j < 3; j++)
                {
                    // Covers ids nFishid to nFishid+2, wrapped below 10000, so id 9999 covers
                    // 9999, 0 and 1.
                    int fishId = (fishDeadArray[i].nFishid + j)% 10000;
                    if (fishTable.ContainsKey(fishId))
					{
						handleFishDead(deskIndex, fishTable[fishId], gunValue,coinOdds,getDiamond, getItemNum, self);
					}
                }
            }
            else if (fishDeadArray[i].nFishType == (int)fishType.FISH_ICE_BOMB)
            {
                MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);
                foreach (KeyValuePair<int, fishObject> pair in fishTable)
                {
                    // Every fish in the table whose Type equals the dead fish's nFishSmallType is
                    // animated.
                    if ((int)pair.Value.Type == fishDeadArray[i].nFishSmallType)
                    {
						handleFishDead(deskIndex, pair.Value, gunValue,coinOdds,getDiamond, getItemNum, self);
                    }
                }
            }
            else if (fishDeadArray[i].nFishType == (int)fishType.FISH_BOMB_ALL || fishDeadArray[i].nFishType == (int)fishType.FISH_BOMB_3)
            {
                if (fishDeadArray[i].nFishType == (int)fishType.FISH_BOMB_ALL)
                {
                    foreach (KeyValuePair<int, fishObject> pair in fishTable)
                    {
						handleFishDead(deskIndex, pair.Value, gunValue,coinOdds,getDiamond, getItemNum, self);
                    }
                    MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.KillScreenBomb);
                }
                else
                {
                    if (fishTable.ContainsKey(fishDeadArray[i].nFishid))
                    {
						handleFishDead(deskIndex, fishTable[fishDeadArray[i].nFishid], gunValue,coinOdds,getDiamond, getItemNum, self);
                    }
                    // The partial bomb animates itself plus each listed victim still in the table.
                    for (int a = 0; a < bombNum; a++)
                    {
                        if (fishTable.ContainsKey(bombFishDeadArray[a].nFishid))
                        {
							handleFishDead(deskIndex, fishTable[bombFishDeadArray[a].nFishid], gunValue,coinOdds,getDiamond, getItemNum, self);
                        }
                    }
                    MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.KillPartBomb);
                }
            }
            else if (fishTable.ContainsKey(fishDeadArray[i].nFishid))
            {
                // Regular fish of types from FISH_ICE_SMALLEST upward also get the particle sound.
                if (fishDeadArray[i].nFishType >= (int)fishType.FISH_ICE_SMALLEST)
                {
                    MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);
                }
				handleFishDead(deskIndex, fishTable[fishDeadArray[i].nFishid], gunValue,coinOdds,getDiamond, getItemNum, self);
            }
        }
    }
    
    
    
    public void handleLittleGameAward(int deskIndex, int coinCount, Vector3 p)
    {
        bulletManager bm = MonoSingleton<bulletManager>.Instance;
        // Round-trips p through screen space to place the coins 30 units from the camera at the
        // same screen point.
        Vector3 pos1 = bm.mainCamera.WorldToScreenPoint(p);

        Vector3 aWorldPos = bm.mainCamera.ScreenToWorldPoint(new Vector3(pos1.x,pos1.y,30));
        Vector3 ownPos = mGameInfo.GameScene.GetUIIconPos(Global.emUIIcon.player, deskIndex);
        // Seven coins use slots 0 to 6, exactly the slots the shuffle writes.
        for (int i = 0; i < 7; i++)
        {
            Transform coin = PoolManager.Pools["animationPool"].Spawn(coinPrefab);
            coin.localScale = Vector3.one * 0.9f;
            coin.position = fixPos(aWorldPos) + gameConfig.GameData.coinPosition[coinPositionIndexArray[i]] * 0.9f;
            coin.eulerAngles = new Vector3(90, 0, 0);
            coin.GetComponent<tk2dSpriteAnimator>().Play("coin");
            coin.GetComponent<flyObject>().showCoinTween(ownPos, popHeight[UnityEngine.Random.Range(0, 9999) % 8], flySpeed[UnityEngine.Random.Range(0, 9999) % 8], deskIndex);
        }

        Transform scoreText = PoolManager.Pools["animationPool"].Spawn(coinScorePrefab);
        scoreText.localScale = Vector3.one * 3.0f;
        scoreText.eulerAngles = new Vector3(90, 0, 0);
        // Score text starts halfway between the world origin and the player icon.
        scoreText.position = ownPos / 2.0f;

        scoreText.GetComponent<tk2dTextMesh>().text = "+" + coinCount.ToString();
        scoreText.GetComponent<flyObject>().showScoreTween(ownPos);
    }
    
    /// <summary>
    /// Clamps x to [-45.34, 45.34] and z to [-22, 22], leaving y alone; e.g. (50, 5, -30) becomes
    /// (45.34, 5, -22).
    /// </summary>
    Vector3 fixPos(Vector3 pos)
    {
        if (pos.x <= -45.34f)
        {
            pos = new Vector3(-45.34f, pos.y, pos.z);
        }
        if (pos.x >= 45.34f)
        {
            pos = new Vector3(45.34f, pos.y, pos.z);
        }
        if (pos.z >= 22f)
        {
            pos = new Vector3(pos.x, pos.y, 22f);
        }
        if (pos.z <= -22f)
        {
            pos = new Vector3(pos.x, pos.y, -22f);
        }
        return pos;
    }
    
}
