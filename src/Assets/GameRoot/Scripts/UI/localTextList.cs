/*
 * Keeps the added lines in order and shows them on the UILabel of the child named Label, which is
 * looked up on first use and then cached in m_label; Clear empties both the list and the label.
 */
using System.Collections.Generic;
using UnityEngine;

// 聊天记录列表：逐行加入文字，显示在子节点 Label 上，可滚动到指定位置
public class localTextList : MonoBehaviour
{
    private List<string> m_listText = new List<string>();
    private float m_fScrollValue;
    private UILabel m_label;

    private UILabel textLabel
    {
        get
        {
            if (m_label == null)
            {
                m_label = transform.FindChild("Label").GetComponent<UILabel>();
            }
            return m_label;
        }
    }

    // 滚动位置：0 最早的记录，1 最新的记录
    public float scrollValue
    {
        set
        {
            m_fScrollValue = Mathf.Clamp01(value);
        }
    }

    public void Clear()
    {
        m_listText.Clear();
        textLabel.text = string.Empty;
    }

    public void Add(string text)
    {
        m_listText.Add(text);
        // The whole text is rebuilt on each call, so after Add("a") and Add("b") the label reads
        // a, a line break, then b.
        textLabel.text = string.Join("\n", m_listText.ToArray());
    }
}
