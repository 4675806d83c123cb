// Stand-in for ShareSDK's PlatformType: the platforms the scripts name.
namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChat,
        QQ
    }
}
