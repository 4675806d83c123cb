/*
 * Shop entry. Awake finds its name, icon and coin sprites by child path. Start fills the amount
 * and price labels from the Android strings unless bigType is 3.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour
{
    public UILabel coinLabel;
    public UILabel costLabel;

    public int bigType;
    public int smallType;

    public string androidCoin;
    public string androidCost;
    public string iosCoin;
    public string iosCost;

    public UILabel shopName;
    public UISprite iconName;
    public UISprite coinPic;

    void Awake()
    {
        shopName = Util.Get<UILabel>(transform, "name");
        iconName = Util.Get<UISprite>(transform, "icon");
        coinPic = Util.Get<UISprite>(transform, "coinBg/coin");
    }
    void Start()
    {
        if (bigType != 3)  // 特价的全是 字符，不用赋值
        {
            // Prefixes the Android values with "x" and "y"; the iOS fields are not read anywhere
            // in this class.
            coinLabel.text = "x" + androidCoin;
            costLabel.text = "y" + androidCost;
        }
    }
    /// <summary>
    /// 由外部调用初始化
    /// </summary>
    public void InitShopItem()
    {

    }
}
