/*
 * A singleton that switches a UISprite to another sprite by name, optionally followed by
 * MakePixelPerfect; Init has an empty body.
 */
using UnityEngine;

// 图集管理：给界面上的精灵换图
public class AtlasMaster : Singleton<AtlasMaster>
{
    public void Init()
    {
        // 图集随各界面一起加载，这里没有要预先载入的
    }

    // bPixelPerfect：换图后按图片原始大小显示
    public void AssignSprite(UISprite sprite, string strSpriteName, bool bPixelPerfect = false)
    {
        sprite.spriteName = strSpriteName;
        if (bPixelPerfect)
        {
            sprite.MakePixelPerfect();
        }
    }
}
