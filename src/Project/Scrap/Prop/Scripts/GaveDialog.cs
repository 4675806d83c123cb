/*
 * Lets the player give a super weapon item to another user, who is addressed by a mail ID written
 * like "m1024". InitUI must run first: it stores the weapon id, clears both inputs and shows the
 * held item count, which OnGaveCountChanged and OnGaveAll treat as the maximum. OnGaveSubmit
 * validates the inputs and sends a user lookup by mail ID. HandleQueryMailInfo closes the mail
 * loading overlay and passes the count, weapon name, nickname and ids to SuperGaveConfirmDialog.
 * Cancel returns to SuperWeaponDialog and restores the main title.
 */
using UnityEngine;

public class GaveDialog : UIBase
{
    private UISprite Sprite_Bg;
    private UISprite Sprite_IconBg;
    private UISprite Sprite_Icon;
    private UILabel Label_Count;
    private UISprite Sprite_CountBg;
    private UIInput Input_Email;
    private UISprite Sprite_Email;
    private UILabel Label_EmailDesc;
    private UIInput Input_GaveCount;
    private UISprite Sprite_GaveCount;
    private GameObject Button_GaveAll;
    private GameObject Button_Gave;
    private GameObject Button_Cancle;
    private GameObject GaveConfirmDialog;

    /// <summary>
    /// Super weapon id set by InitUI; item lookups convert it with Util.GetSuperWeaponItemIDByID.
    /// </summary>
    public int _currentId;

    #region Singleton

    private static GaveDialog _instance = null;

    public static GaveDialog Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found by its path under the SuperWeaponUI panel and cached once found.
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("SuperWeaponUI/GaveDialog") as GaveDialog;
            }
            return _instance;
        }
    }

    #endregion

    protected override void V_Init()
    {
        base.V_Init();

        Sprite_Bg = Util.Get<UISprite>(transform, "Sprite_Bg");
        Sprite_IconBg = Util.Get<UISprite>(transform, "Sprite_IconBg");
        Sprite_Icon = Util.Get<UISprite>(transform, "Sprite_Icon");
        Label_Count = Util.Get<UILabel>(transform, "Label_Count");
        Sprite_CountBg = Util.Get<UISprite>(transform, "Sprite_CountBg");
        Input_Email = Util.Get<UIInput>(transform, "Input_Email");
        // Username validation limits which characters can be typed into the mail ID field.
        Input_Email.validation = UIInput.Validation.Username;
        Sprite_Email = Util.Get<UISprite>(transform, "Input_Email");
        Label_EmailDesc = Util.Get<UILabel>(transform, "Label_EmailDesc");
        Input_GaveCount = Util.Get<UIInput>(transform, "Input_GaveCount");
        Sprite_GaveCount = Util.Get<UISprite>(transform, "Sprite_GaveCount");
        Button_GaveAll = Util.Child(transform, "Button_GaveAll");
        Button_Gave = Util.Child(transform, "Button_Gave");
        Button_Cancle = Util.Child(transform, "Button_Cancle");
        GaveConfirmDialog = Util.Child(transform, "GaveConfirmDialog");


        UIEventListener.Get(Button_GaveAll).onClick = OnGaveAll;
        UIEventListener.Get(Button_Gave).onClick = OnGaveSubmit;
        UIEventListener.Get(Button_Cancle).onClick = OnCancelSubmit;
        EventDelegate.Add(Input_GaveCount.onChange, OnGaveCountChanged);
    }

    private void OnGaveCountChanged()
    {
        if (!string.IsNullOrEmpty(Input_GaveCount.value))
        {
            int itemID = Util.GetSuperWeaponItemIDByID(_currentId);
            // Typing more than the player holds resets the field to Label_Count's text, so holding
            // 5 and typing 8 gives 5. The limit is read live from ItemDataMgr, while the reset
            // value is the count InitUI wrote.
            if (int.Parse(Input_GaveCount.value) > Singleton<ItemDataMgr>.Instance.GetItemCount(itemID))
            {
                Input_GaveCount.value = Label_Count.text;
            }
        }
    }

    public void InitUI(int id)
    {
        // Switches the shared title to the gift state before filling the dialog.
        SuperWeaponUI.Instance.ChangeTitleName(SuperState.Gave);
        _currentId = id;
        Singleton<AtlasMaster>.Instance.AssignSprite(Sprite_Icon, Util.GetSuperIconNameByID(id), false);
        Input_Email.value = string.Empty;
        Input_GaveCount.value = string.Empty;
        int itemID = Util.GetSuperWeaponItemIDByID(id);
        // This count is also the maximum that OnGaveCountChanged enforces and the value that
        // OnGaveAll copies.
        Label_Count.text = Singleton<ItemDataMgr>.Instance.GetItemCount(itemID).ToString();
        Label_Count.color = Defines.UIColor.colYellowBtOL;
        Label_EmailDesc.text = Util.LoadStringCsvFromDict(5654);
    }

    /// <summary>
    /// 取消
    /// </summary>
    /// <param name="go"></param>
    private void OnCancelSubmit(GameObject go)
    {

        SuperWeaponDialog.Instance.Show();
        SuperWeaponUI.Instance.ChangeTitleName(SuperState.Main);
        SetVisible(false);
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f); ;
    }

    /// <summary>
    /// 提交
    /// </summary>
    /// <param name="go"></param>
    private void OnGaveSubmit(GameObject go)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        int itemID = Util.GetSuperWeaponItemIDByID(_currentId);
        // Nothing happens, not even a tip, when none of the item is held.
        if (Singleton<ItemDataMgr>.Instance.GetItemCount(itemID) <= 0)
        {
            return;
        }

        if (Input_Email.value.Trim() == string.Empty || Input_Email.value.Trim().Equals(null))
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5651), false);
            return;
        }

        if (Input_GaveCount.value.Trim() == string.Empty)
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5652), false);
            return;
        }

        if (int.Parse(Input_GaveCount.value) <= 0)
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5652), false);
            return;
        }

        // The raw value must start with a lowercase m followed by an integer: "m1024" sends 1024,
        // while "M1024", "m" or "mabc" are reported as EC_NoUser through NetStateHandle.
        string substr = Input_Email.value.Substring(0, 1);
        int iMailID;
        if (substr != "m" || !int.TryParse(Input_Email.value.Substring(1), out iMailID))
        {
            Singleton<NetStateHandle>.Instance.handleException(MileZa.Net.LOCAL_ERROR_CODE.EC_NoUser);
            return;
        }
        else
        {
            Singleton<ItemDataMgr>.Instance.SendQueryUserInfoByMailID(iMailID);
        }
    }

    public void HandleQueryMailInfo(int iMailID, int iUserID, string strNickName)
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Mail);
        SuperGaveConfirmDialog.Instance.Show();
        // The count is read from the input when this runs, so edits made while the lookup is
        // pending change what is confirmed.
        SuperGaveConfirmDialog.Instance.InitLableText(Input_GaveCount.value, Util.GetSuperChineseNameByID(_currentId), strNickName, iMailID, iUserID);
    }

    private void OnGaveAll(GameObject go)
    {
        // Copies the count shown by InitUI. This also raises OnGaveCountChanged, which leaves the
        // value alone unless the held count has since dropped below it.
        Input_GaveCount.value = Label_Count.text;
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
    }

    private void OnCloseDialog(GameObject go)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        SetVisible(false);
        SuperWeaponUI.Instance.Hide();
    }

    public void Show()
    {
        SetVisible(true);
    }

    public void Hide()
    {
        SetVisible(false);
    }
}
