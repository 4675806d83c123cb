/*
 * Drives a step-by-step tutorial read from a CSV text asset, with helpers that highlight UI and
 * fish, pause fish and place tip icons. GuideInit parses each line into a GuideStep1 and shows the
 * first step at once. Each NextStep call then highlights the next parsed step through GuidePanelUI
 * and advances nowIndex. CheckGameSceneGuide runs in the game scene to show a one-time login award
 * and to show or close the weapon upgrade tip, depending on whether the player can pay for the
 * next level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Base tutorial step holding its own number and the number of the step that follows; in the base,
/// Check always passes and StartShow does nothing.
/// </summary>
public class GuideStepBase
{
    public int currentStep;
    public int nextStep;
    public bool isFinish = false;

    public GuideStepBase(int step, int nextstep)
    {
        currentStep = step;
        nextStep = nextstep;
    }

    public virtual bool Check()
    {
        bool result = true;
        
        return result;
    }
    public virtual void StartShow()
    { 
        
    }
}
/// <summary>
/// Step naming a target UI path and a tip UI, both read from the guide CSV.
/// </summary>
public class GuideStep1 : GuideStepBase
{
    /// <summary>
    /// ui的全路径，到该ui挂的部件名称
    /// </summary>
    public string targetUI;
    public string TipUI;

    public GuideStep1(int step, int nextstep, string targetUI, string TipUI) : base(step, nextstep)
    {
        this.targetUI = targetUI;
        this.TipUI = TipUI;
    }
    public override bool Check()
    {
        return base.Check();
    }
    public override void StartShow()
    {
        if (!Check()) return;      
    }
}
public class GuideDataMgr :Singleton<GuideDataMgr>
{
    /// <summary>
    /// 新手引导结束
    /// </summary>
    public bool isOver = false;

    string fileDir = "Res/Tables/";
    string nowCsvFile;

    /// <summary>
    /// Parsed steps in file order; NextStep indexes into this list with nowIndex.
    /// </summary>
    List<GuideStep1> allStep1 = new List<GuideStep1>();

    /// <summary>
    /// 新手引导专用，引导下一步
    /// </summary>
    public int nowIndex = 0;

    /// <summary>
    /// 临时取读取的步骤数组
    /// </summary>
    public string[] steps;

    /// <summary>
    /// 临时保存的显示的鱼的fishobj
    /// </summary>
    public fishObject highFish;

    public GuideDataMgr()
    {        
    }

    public void GuideInit(string fileName)
    {
        nowCsvFile = fileName;

        nowIndex = 0;
        // Loaded from Resources at "Res/Tables/" plus the given name; the split drops blank lines,
        // so they don't count as steps.
        string text = Resources.Load<TextAsset>(fileDir + nowCsvFile).ToString();
        steps = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        if (steps.Length <= 0) return;

        for (int i = 0; i < steps.Length; i++)
        { 
            string[] contentList = steps[i].Split(new char[]{','});
            // Columns per line: 0 step number, 1 target UI path, 2 tip UI, 3 next step number;
            // int.Parse throws if column 0 or 3 is not numeric. Example: "1,Panel/Btn,Tip1,2"
            // makes step 1, targeting Panel/Btn, with next step 2.
            GuideStep1 step1 = new GuideStep1(int.Parse(contentList[0]), int.Parse(contentList[3]), contentList[1], contentList[2]);
            allStep1.Add(step1);
        }
        NextStep(); 
    }

    public void NextStep()
    {
        if (nowIndex < steps.Length)
        {
            // Highlights the step at nowIndex and then advances, so the first call (from
            // GuideInit) shows index 0 and each later call shows the next line; once past the end
            // it does nothing.
            SetUIHighLight(allStep1[nowIndex]);
            nowIndex++;
        }
    }

    /// <summary>
    /// UI的高亮接口
    /// </summary>
    public void SetUIHighLight(GuideStep1 step)
    {
        // FindUI runs as a coroutine on GuidePanelUI, so the highlight can complete in a later
        // frame.
        MonoSingleton<GuidePanelUI>.Instance.StartCoroutine(MonoSingleton<GuidePanelUI>.Instance.FindUI(step.targetUI, emGuideLayer.guide));
    }

    /// <summary>
    /// UI的高亮接口（直接传入游戏体）
    /// </summary>
    public void SetUIHighLight(GameObject go)
    {
        MonoSingleton<GuideScene>.Instance.StartCoroutine(MonoSingleton<GuidePanelUI>.Instance.ShowHight(go, emGuideLayer.guide));
    }

    /// <summary>
    /// 模型的高亮接口
    /// </summary>
    /// <param name="ts">模型挂的部件名称位置</param>
    /// <param name="isShow">高亮或者不高亮</param>
    public void SetModelHighLight(Transform ts, bool isShow)
    {
        Global.Instance.StartCoroutine(GetFish(ts, isShow));
    }

    public IEnumerator GetFish(Transform ts, bool isShow)
    {
        // Waits one frame before changing layers.
        yield return null;
        ts.gameObject.layer  = isShow?LayerMask.NameToLayer(emGuideLayer.maskFish.ToString()): LayerMask.NameToLayer(emGuideLayer.Default.ToString());
        // Iterating a Transform visits only its direct children, so grandchildren keep their
        // layer; the root is set separately above.
        foreach (Transform t in ts.transform)
        {
            t.gameObject.layer = isShow ? LayerMask.NameToLayer(emGuideLayer.maskFish.ToString()) : LayerMask.NameToLayer(emGuideLayer.Default.ToString());
        }
    }

    /// <summary>
    /// 开关鱼的移动
    /// </summary>
    public void StopOrResumeFishMove(bool canMove)
    {
        // Pauses or resumes the movement component of every fish currently in fishManager's table.
        foreach (KeyValuePair<int, fishObject> fish in MonoSingleton<fishManager>.Instance.fishTable)
        {
            if (canMove)
            {
                fish.Value.Hm.Resume();
            }
            else {
                fish.Value.Hm.Pause();
            }
        }
    }

    /// <summary>
    /// 获得并设置将要锁定的鱼的图标
    /// </summary>
    /// <param name="fishId">鱼id</param>
    public void setIconOnFish(int fishId)
    {
        //获取鱼的包围盒中心点
        Vector3 target = MonoSingleton<fishManager>.Instance.fishTable[fishId].collider.bounds.center;
        //获取这个点的屏幕位置
        Vector3 posFish = MonoSingleton<GuideBulletManager>.Instance.mainCamera.WorldToScreenPoint(target);
        //把其转成GUI层上的位置
        Vector3 posUI = MonoSingleton<GuideBulletManager>.Instance.uiCamera.ScreenToWorldPoint(new Vector3(posFish.x, posFish.y, 0));
        //设置其位置
        MonoSingleton<GuidePanelUI>.Instance.ChangFishTips.transform.position = posUI;
        // Both tips are placed at the fish's screen-mapped position; the kill tip is hidden and
        // the change tip is shown.
        MonoSingleton<GuidePanelUI>.Instance.KillFishTips.transform.position = posUI;
        MonoSingleton<GuidePanelUI>.Instance.KillFishTips.SetActive(false);
        MonoSingleton<GuidePanelUI>.Instance.ChangFishTips.SetActive(true);
    }

    /// <summary>
    /// 将图标依UI方式绑定到左右的两个UI上
    /// </summary>
    public void AttachIconOnUI(GameObject UI, GameObject icon, string right)
    {
        if (UI == null) return;
        if (icon == null) return;
        icon.SetActive(true);
        // Centers the icon on the world bounds of the UI object's BoxCollider, so UI must carry
        // that component.
        icon.transform.position = UI.GetComponent<BoxCollider>().bounds.center;        
    }

    /// <summary>
    /// 检测通用引导
    /// </summary>
    public void CheckCommonGuide()
    { 
        
    }

    /// <summary>
    /// 检测大厅的引导
    /// </summary>
    public void CheckMiddleSceneGuide()
    {

    }
    /// <summary>
    /// 检测游戏场景引导
    /// </summary>
    public void CheckGameSceneGuide()
    {
        // Does nothing unless the game state is OnGame.
        if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnGame) return;

        //每日首次登入方式       
        if (gameInfo.getInstance().HaveNORDETIAGuideAward == 1 || gameInfo.getInstance().HaveNORDETIAGuideAward == 0)
        {
            // A value of 0 or 1 triggers the award; setting it to 2 stops later calls from showing
            // it again.
            gameInfo.getInstance().HaveNORDETIAGuideAward = 2;
            MonoSingleton<gameScene>.Instance.ShowFirstLoginAwardUI();
        }

        byte type = gameInfo.getInstance().CurrentBatteryType;

        WeaponInfoStruct weapon = Singleton<HawkResource>.Instance.GetWeaponInfo(type);
        byte playerLevel = gameInfo.getInstance().WeaponInfo[type].Level;

        // Loads focus data for one level above the effective weapon level (player level plus the
        // weapon's offset), giving the cost of the next upgrade. Example: level 4 with offset 2
        // loads entry 7.
        WeaponFocusStruct weaponInfo = Singleton<HawkResource>.Instance.LoadWeaponFocus(playerLevel + weapon.LevelOffset+1);
        int costCoin = weaponInfo.cost;
        // The tip is shown only while the effective level is below 10 and the player's diamonds
        // cover the cost; otherwise it is closed. Example: effective level 6, cost 50 and 80
        // diamonds shows it.
        if (playerLevel + weapon.LevelOffset < 10)
        {
            if (gameInfo.getInstance().UserSelf.DiamondCount >= costCoin)
            {
                MonoSingleton<gameScene>.Instance.ShowGuidTips();
            }
            else {
                MonoSingleton<gameScene>.Instance.CloseGuidTips();
            }
        }
        else
        {
            MonoSingleton<gameScene>.Instance.CloseGuidTips();
        }
    }
}
