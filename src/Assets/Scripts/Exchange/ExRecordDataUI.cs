/*
 * Fills one exchange record row with name, cost, time and state, taken by index from
 * ExchangeDataMgr. SetExRecordUI finds the four labels and must run before UpdateUI. One
 * StringBuilder is reused to build the cost text and then the state text.
 */
using UnityEngine;
using System.Text;

public class ExRecordDataUI : MonoBehaviour
{
    protected ExchangeCenterUI m_parent;
    private UILabel m_lbName;

    private UILabel m_lbCost;

    private UILabel m_lbTime;
    private UILabel m_lbState;

    private int m_iIdx = -1;
    private StringBuilder sb = new StringBuilder();

    public void SetExRecordUI(GameObject obj, ExchangeCenterUI parent, int iIdx)
    {
        m_parent = parent;
        m_iIdx = iIdx;
        m_lbName = obj.transform.FindChild("Label_Name").GetComponent<UILabel>();
        m_lbCost = obj.transform.FindChild("Label_Cost").GetComponent<UILabel>();
        m_lbTime = obj.transform.FindChild("Label_Time").GetComponent<UILabel>();
        m_lbState = obj.transform.FindChild("Label_State").GetComponent<UILabel>();
        UpdateUI(m_iIdx);
    }

    public void UpdateUI(int iIdx)
    {
        // A negative index keeps the stored one, so UpdateUI(-1) refreshes the current row.
        if (iIdx >= 0 && m_iIdx != iIdx)
        {
            m_iIdx = iIdx;
        }
        sb.Length = 0;
        ExchangeRecord tmpInfo = Singleton<ExchangeDataMgr>.Instance.GetRecordInfo(m_iIdx);
        if (tmpInfo == null)
        {
            // If no record is found, the labels keep their previous text.
            return;
        }
        // The cost text is the number followed by a localized suffix from the string table.
        sb.Append(tmpInfo.m_iCost); sb.Append(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4800));
        m_lbName.text = tmpInfo.m_strName;
        m_lbCost.text = sb.ToString();
        m_lbTime.text = tmpInfo.m_strTime;
        // The builder is cleared again so the state text does not carry the cost text with it.
        sb.Length = 0;
        // Only states 1, 2 and 0 have text. Any other value sets the state label to an empty
        // string.
        if (tmpInfo.m_bState == 1)
        {
            sb.Append(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4801));
        }
        else if (tmpInfo.m_bState == 2)
        {
            sb.Append(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4802));
        }
        else if (tmpInfo.m_bState == 0)
        {
            sb.Append(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4812));
        }
        m_lbState.text = sb.ToString();
    }
}
