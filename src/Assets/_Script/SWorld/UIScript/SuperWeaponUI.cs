/*
 * A panel that holds three sub-dialogs (the main super weapon view, a give view and a sale view)
 * and shows at most one of them at a time. Each Show method hides the other two dialogs, and only
 * the main view resets the title sprite. Clicking the close sprite or the mask hides all three
 * dialogs and the panel.
 */
using UnityEngine;
using MileZa.Net;

public class SuperWeaponUI : UIBase {
    private GameObject m_Sprite_Close;
    private UISprite m_Sprite_Title;
    private GameObject m_sprite_Mask;

    [HideInInspector]
    public SuperState superState;

    private static SuperWeaponUI _instance = null;
    /// <summary>
    /// Looked up from UIMgr on first access and cached. If the lookup yields null, or a component
    /// that is not a SuperWeaponUI, it is retried on the next access.
    /// </summary>
    public static SuperWeaponUI Instance {
        get {
            if (_instance == null) {
                _instance = UIMgr.Instance.GetPanelComponent("SuperWeaponUI") as SuperWeaponUI;
            }
            return _instance;
        }
    }

    protected override void V_Init() {
        base.V_Init();
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.SuperWeapon;

        m_Sprite_Close = Util.Child(transform, "Sprite_Close");
        UIEventListener.Get(m_Sprite_Close).onClick = OnCollisionClick;

        m_sprite_Mask = Util.Child(transform, "Sprite_Collision");
        // The mask and the close button share one handler, so a click outside the dialog closes
        // the panel.
        UIEventListener.Get(m_sprite_Mask).onClick = OnCollisionClick;

        m_Sprite_Title = Util.Get<UISprite>(transform, "Sprite_Title_Bg/Sprite_Title");

        // Nothing else in this class changes superState after this.
        superState = SuperState.Main;
    }

    public void ChangeTitleName(SuperState state) {
        // Any other state leaves the current title sprite as it is.
        switch (state) {
            case SuperState.Main:
                AtlasMaster.Instance.AssignSprite(m_Sprite_Title, "super-title-font-chaojiwuqi");
                break;
            case SuperState.Sale:
                AtlasMaster.Instance.AssignSprite(m_Sprite_Title, "sale-font-chushou");
                break;
            case SuperState.Gave:
                AtlasMaster.Instance.AssignSprite(m_Sprite_Title, "give-font-zengsong");
                break;
            default:
                break;
        }
    }

    private void OnCollisionClick(GameObject obj) {
        SuperWeaponDialog.Instance.Hide();
        GaveDialog.Instance.Hide();
        SaleDialog.Instance.Hide();

        SetVisible(false);
    }

    /// <summary>
    /// Unlike a click on the close sprite or mask, this leaves the sub-dialogs' own visibility
    /// untouched.
    /// </summary>
    public void Hide() {
        SetVisible(false);
    }

    public void ShowDlg() {
        SetVisible(true);
        // Opening the panel always starts on the main view with its title.
        ShowSuperWeaponDialog();
    }

    /// <summary>
    /// This leaves the title sprite unchanged; ChangeTitleName sets it separately.
    /// </summary>
    public void ShowSaleDialog() {
        SuperWeaponDialog.Instance.Hide();
        GaveDialog.Instance.Hide();
        SaleDialog.Instance.Show();
    }

    public void ShowGaveDialog() {
        SuperWeaponDialog.Instance.Hide();
        GaveDialog.Instance.Show();
        SaleDialog.Instance.Hide();
    }

    public void ShowSuperWeaponDialog() {
        ChangeTitleName(SuperState.Main);
        SuperWeaponDialog.Instance.Show();
        GaveDialog.Instance.Hide();
        SaleDialog.Instance.Hide();
    }
}
