/*
 * A plainer popup. Start caches "Holder2" and its label and hides the holder, so isCanShow reads
 * true. showBingo shows the amount, and hideBingo hides it again six seconds later.
 */
using System.Collections;
using UnityEngine;

public class UIBingo2 : MonoBehaviour
{
    /// <summary>
    /// 存储当前父物体 默认null
    /// </summary>
    private GameObject _holder;
    /// <summary>
    /// 得分
    /// </summary>
    private UILabel _coinLabel;
    void Start()
    {
        _holder = transform.FindChild("Holder2").gameObject;
        _holder.SetActive(false);
        _coinLabel = _holder.transform.FindChild("Label").GetComponent<UILabel>();
    }
    /// <summary>
    /// 判断单项动画是否可以执行
    /// </summary>
    public bool isCanShow
    {
        get
        {
            return !_holder.activeSelf;
        }
        set
        {
            _holder.SetActive(value);
        }
    }
    public void showBingo(long coin)
    {
        _holder.SetActive(true);
        _coinLabel.text = coin.ToString();
        // Every call starts a separate six-second timer, and an earlier one still hides the holder
        // when it ends.
        StartCoroutine(hideBingo());
    }
    /// <summary>
    /// 动画播放结束后
    /// </summary>
    IEnumerator hideBingo()
    {
        yield return new WaitForSeconds(6);
        _holder.SetActive(false);
    }
}
