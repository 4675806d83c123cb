using UnityEngine;

///<summary>
///道具  设置信息
///2015年10月28日
///</summary>
public class UIPropInfoItem : MonoBehaviour
{
    /// <summary>
    /// 数量显示
    /// </summary>
    public UILabel infoLabel;
    /// <summary>
    /// 进度条
    /// </summary>
    public UIProgressBar levelBar;
    /// <summary>
    /// 是否满级
    /// </summary>
    public GameObject maxTag;

    void Start()
    {

    }
    /// <summary>
    /// 接口
    /// </summary>
    public void setInfo(string info)
    {
        infoLabel.text = info;
    }
    /// <summary>
    /// 设置进度条
    /// </summary>
    public void setLevel(float value)
    {
        levelBar.value = value;
    }
    /// <summary>
    /// 满
    /// </summary>
    public void setMax(bool b)
    {
        maxTag.SetActive(b);
    }
}
