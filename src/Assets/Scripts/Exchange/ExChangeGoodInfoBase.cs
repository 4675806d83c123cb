/*
 * Shows one entry of the exchange shop. SetExGoodUI must run first: it stores the parent, list
 * index and good id, finds the icon, stock, price, name and description widgets and the button
 * under the given object, and then fills them. The data comes only from GetGoodInfo, which
 * subclasses override; the base version returns null, so the entry stays blank. A click plays a
 * sound and runs the subclass pre-click hook. Then UI type 1 opens the parent's phone submission
 * panel, and type 0 runs the subclass post-click hook.
 */
using UnityEngine;

// 兑换物品基本信息
public class ExChangeGoodInfoBase : UIBase
{
    protected ExchangeCenterUI m_parent;

    private UISprite m_spGoodIcon;

    private UILabel m_lbSurplusNum;

    private UILabel m_lbPrice;

    private UILabel m_lbDesc;
    private UILabel m_lbName;
    private UIButton m_btExchange;

   protected int m_iGoodID;
   protected int m_iIdx = -1;

   public void SetExGoodUI(int iIdx,int iGoodID, GameObject obj, ExchangeCenterUI parent)
   {
       m_parent = parent;
       m_iIdx = iIdx;
       m_iGoodID = iGoodID;
       m_spGoodIcon = obj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
       m_lbSurplusNum = obj.transform.FindChild("Sprite_Surplus/Label").GetComponent<UILabel>();
       m_lbPrice = obj.transform.FindChild("Button/Label").GetComponent<UILabel>();
       m_lbName = obj.transform.FindChild("Label_Name").GetComponent<UILabel>();
       m_lbDesc = obj.transform.FindChild("Label_Desc").GetComponent<UILabel>();
       m_btExchange = obj.transform.FindChild("Button").GetComponent<UIButton>();
       // Assigning onClick replaces any handler already on the button, so calling SetExGoodUI
       // again does not stack click handlers.
       UIEventListener.Get(m_btExchange.gameObject).onClick = onGoodsClick;
       UpdateUI(m_iGoodID);
   }

   public void onGoodsClick(GameObject obj)
   {
       MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
       if (m_parent == null)
       {
           return;
       }
       // The good is looked up again at click time, so the branch below uses current data rather
       // than the data from the last UpdateUI.
       ExchangeGood tmpInfo = GetGoodInfo();
       if (tmpInfo == null)
       {
           return;
       }
       // 点击后数据预处理
       clickPreDataHandle();
       //实物
       if (tmpInfo.m_bUIType == 1)
       {
           // For UI type 1 the post-click hook is not called here, and any other type value does
           // nothing after the pre-click hook.
           m_parent.ShowSubmitPhonePanel();
       }
           //虚拟
       else if (tmpInfo.m_bUIType == 0)
       {
           clickLaterDataHandle();
       }
   }

   public virtual void clickPreDataHandle()
   {
       
   }

   public virtual void clickLaterDataHandle()
   {

   }

   public void Reset()
   { 
   
   }

   public virtual void UpdateUI(int iGoodID)
   {
       // An id of zero or less keeps the stored id. The subclasses look goods up by m_iIdx, so the
       // id does not change which good is shown.
       if (iGoodID > 0)
       {
           m_iGoodID = iGoodID;
       }
       ExchangeGood tmpInfo = GetGoodInfo();
       if (tmpInfo == null)
       {
           return;
       }
       Singleton<AtlasMaster>.Instance.AssignSprite(m_spGoodIcon, tmpInfo.m_strIcon);
       m_lbDesc.text = tmpInfo.m_strDesc;
       m_lbName.text = tmpInfo.m_strName;
       // The shown price is rounded up. For example, 99 × 0.85 = 84.15 shows as 85, and 100 × 0.85
       // shows as 85.
       m_lbPrice.text = Mathf.CeilToInt(tmpInfo.m_iPrice*tmpInfo.m_fDiscount).ToString();
       m_lbSurplusNum.text = string.Format(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4835), tmpInfo.m_iSurplus);
       if (IsCanExchange())
       {
           m_btExchange.isEnabled = true;
       }
       else
       {
           m_btExchange.isEnabled = false;
       }
   }

   public bool IsCanExchange()
   {
       ExchangeGood tmpInfo = GetGoodInfo();
       if (tmpInfo == null)
       {
           return false;
       }
       // This uses the same rounded-up price as the label. The button is disabled when stock is
       // zero or below, or when the current pearl count is less than that price.
       if (tmpInfo.m_iSurplus <= 0 || Singleton<ExchangeDataMgr>.Instance.CurPearlNum < Mathf.CeilToInt(tmpInfo.m_iPrice*tmpInfo.m_fDiscount))
       {
           return false;
       }
       return true;
   }

   virtual public ExchangeGood GetGoodInfo()
   {
       return null;
   }

   public int GoodID
   {
       get { return m_iGoodID; }
   }
}
