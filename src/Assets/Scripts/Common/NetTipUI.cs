/*
 * Shows a network tip panel whose text is set by callers through SetUILabel. It is shown and
 * hidden by activating its own GameObject rather than through SetVisible. The instance comes from
 * the UI manager by panel name on first access.
 */
using UnityEngine;

/// <summary>
/// Net提示界面
/// </summary>
public class NetTipUI : UIBase
{
    #region 表现层变量
    private UILabel _uiLabel;
    #endregion

    #region 逻辑数据
    private static NetTipUI _instance = null;
    public static NetTipUI Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("NetTipUI") as NetTipUI;
            }
            return _instance;
        }
    }
    #endregion

    #region UIBase inherited
    protected override void V_Init()
    {
        base.V_Init();
        // The label sits on the panel's own GameObject, so SetUILabel throws a null reference if
        // used before V_Init has run.
        _uiLabel = this.gameObject.GetComponent<UILabel>();
        this.gameObject.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_NetTip;
    }
    #endregion

    #region 接口数据
    public bool isActive { 
        get {
            return this.gameObject.activeSelf; 
        } 
    }
    public string SetUILabel{ set { _uiLabel.text = value; } get { return _uiLabel.text; } }
    #endregion

    #region 内部接口
    public void ShowNetTip()
    {
        this.gameObject.SetActive(true);
    }

    public void CloseNetTip()
    {
        // Closing an already inactive panel does nothing.
        if (this.isActive)
        {
            this.gameObject.SetActive(false);
        }
    }
    #endregion
}
