/*
 * Avatar picker panel. Start routes each item's click to selectAvator. updateAvatar syncs the
 * shown avatar and the highlight to an index given from outside, and selectAvator moves the
 * highlight and remembers the clicked item's index. changeAvatar sends the remembered index over
 * the network. selectIndex is the state these share, and it stays 0 until one of them sets it.
 */
using UnityEngine;

public class UIChangeAvatar : MonoBehaviour
{
    public GameObject holder;     // 父物体
    public UISprite nowAvatar;    // 当前玩家的头像
    public UIAvatarItem[] items;  // 头像物体 
    private int selectIndex;      // 记录选中头像

    void Start()
    {
        for (int i = 0; i < items.Length; i++)
        {
            UIEventListener.Get(items[i].gameObject).onClick = selectAvator;
        }
    } 
    // 开放接口
    public void showView()
    {
        holder.SetActive(true);
    }
    // 开放接口
    public void updateAvatar(int index)
    {
        selectIndex = index;
        // The sprite name is built from the index; for example, index 3 gives "avatar3".
        nowAvatar.spriteName = "avatar" + index;
        for (int i = 0; i < items.Length; i++)
        {
            // This matches each item's own index field, not its array position, so no item is
            // highlighted if none carries this index.
            if (items[i].index == index)
            {
                items[i].selectEff.gameObject.SetActive(true);
            }
            else
            {
                items[i].selectEff.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    ///  关闭界面
    /// </summary>
    public void closeView()
    {
        holder.SetActive(false);
    }
    /// <summary>
    /// 选择头像
    /// </summary>
    /// <param name="go"></param>
    public void selectAvator(GameObject go)
    {
        UIAvatarItem item = go.GetComponent<UIAvatarItem>();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].selectEff.gameObject.activeSelf)
            {
                items[i].selectEff.gameObject.SetActive(false);
            }
        }
        // Only the highlight and selectIndex change here; nowAvatar keeps its sprite until
        // updateAvatar runs.
        item.selectEff.gameObject.SetActive(true);
        selectIndex = item.index;
    }
    /// <summary>
    /// 发送改变头像
    /// </summary>
    public void changeAvatar()
    {
        // Sends whatever selectIndex holds at call time.
        MileZa.Net.NetMgr.GetSingletonPtr().SendModifyImageindex(selectIndex);
    }
}
