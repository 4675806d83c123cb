/*
 * Confirms a weapon purchase from the warehouse dialog. OK checks the player's coins against the
 * weapon price and either sends a pay request or opens the shortage dialog. Cancel closes this
 * dialog and its sibling dialogs, which are read from WareHouseDialogUI at click time.
 */
using UnityEngine;
using MileZa.Net;

public class PurchaseDialog : UIBase
{
    private static PurchaseDialog _instance;

    private GameObject m_Buttonok;
    private GameObject m_ButtonCancel;

    private Transform mTrans;
    public Transform m_cahchedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = this.transform;
            }

            return mTrans;
        }
    }

    public static PurchaseDialog Instance
    {
        get
        {
            // If the cast yields null, the field stays null and the lookup repeats on the next
            // access.
            if (_instance == null)
            {
                _instance = UIMgr.Instance.GetPanelComponent("DialogPanelUI/wareHouseDialog/dialogPanel/purchaseDialog")
                as PurchaseDialog;
            }
            return _instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        init();
    }

    public void init()
    {
        m_Buttonok = Util.Child(m_cahchedTransform, "Sprite_ok");
        UIEventListener.Get(m_Buttonok).onClick = clickOk;

        m_ButtonCancel = Util.Child(m_cahchedTransform, "Sprite_cancel");
        UIEventListener.Get(m_ButtonCancel).onClick = clickCancel;
    }

    public void clickOk(GameObject go)
    {
        GameObject panel = WareHouseDialogUI.Instance.dialogPanel;
        GameObject m_DiamondLessDialog = WareHouseDialogUI.Instance.diamondLessDialog;

        byte weaponId = WareHouseDialogUI.Instance.GetPurchaseType();
        int weaponPrice = Util.GetWeaponPriceById(weaponId);
        // Equal coins are enough: at a price of 300, a CoinCount of 300 sends the request and 299
        // opens the shortage dialog.
        if (gameInfo.getInstance().UserSelf.CoinCount >= weaponPrice)
        {
            LoadingUI.Instance.ShowLoading(0f,LoadingTypeE.em_Type_Common);
            NetMgr.GetSingletonPtr().SendPayCommodity(2, weaponId);
            panel.SetActive(false);
        }
        else
        {
            m_DiamondLessDialog.SetActive(true);
        }
        // This dialog closes in both branches.
        gameObject.SetActive(false);

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
    }

    public void clickCancel(GameObject go)
    {
        if (m_cahchedTransform.gameObject.activeSelf)
        {
            m_cahchedTransform.gameObject.SetActive(false);
        }
        // These are closed even if they were never opened.
        WareHouseDialogUI.Instance.diamondLessDialog.SetActive(false);
        WareHouseDialogUI.Instance.dialogPanel.SetActive(false);

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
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
