// Stand-in for ShareSDK's ResponseState: how a request ended.
namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        Success,
        Fail,
        Cancel
    }
}
