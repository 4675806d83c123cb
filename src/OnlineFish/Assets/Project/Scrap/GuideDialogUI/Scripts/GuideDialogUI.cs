/*
 * Shows a guide prompt with two buttons. Each button puts up the guide-dialog loading overlay,
 * plays the desk-entry sound and starts a five-second coroutine that takes the overlay down again.
 * Skip sends a desk-entry request for the current scene index and battery type. Enter loads the
 * scene named "guideScene" asynchronously. The panel is looked up lazily through UIMgr, and its
 * buttons and text are wired in V_Init.
 */
using UnityEngine;
using System.Collections;
using MileZa.Net;

public class GuideDialogUI : UIBase
{

    private static GuideDialogUI instance;

    private GameObject SkipBt;
    private GameObject EnterBt;
    private UILabel ContentText;

    public static GuideDialogUI Instance
    {
        get
        {
            if (instance == null)
            {
                // Looked up by panel name and cached; if the lookup yields null, or a component of
                // another type, it is tried again on the next access.
                instance = Singleton<UIMgr>.Instance.GetPanelComponent("GuideDialogUI") as GuideDialogUI;
            }
            return instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        SkipBt = Util.Child(transform, "Skip");                              //获取跳过按钮对象

        EnterBt = Util.Child(transform, "Enter");                             //获取进入按钮对象

        ContentText = Util.Get<UILabel>(transform, "LabelContent");                  //获取引导界面的提示文本

        UIEventListener.Get(SkipBt).onClick = OnSkiptClick;                        //为跳过按钮注册监听事件

        UIEventListener.Get(EnterBt).onClick = OnEnterClick;                        //为进入按钮注册监听事件

        ContentText.text = Util.LoadStringCsvFromDict(1574);

    }

    void OnSkiptClick(GameObject go)
    {
        LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_GuideDialogUI);
        NetMgr.GetSingletonPtr().SendInDesk(gameInfo.getInstance().CurrentSceneIndex, gameInfo.getInstance().CurrentBatteryType);
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.EnterDesk, 1.0f);
        // 超时处理机制
        StartCoroutine(enterOverTime());
    }

    void OnEnterClick(GameObject go)
    {
        LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_GuideDialogUI);
        SceneMgr.Instance.EnterAsyncSceneByName("guideScene");
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.EnterDesk, 1.0f);
        // 超时处理机制
        StartCoroutine(enterOverTime());
    }

    IEnumerator enterOverTime()
    {
        // Runs five seconds after either click and closes the guide-dialog overlay whether or not
        // the desk request or scene load has completed.
        yield return new WaitForSeconds(5);
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_GuideDialogUI);
    }


    public void Show()
    {
        SetVisible(true);
    }
}
