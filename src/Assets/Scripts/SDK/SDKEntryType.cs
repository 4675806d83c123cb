//第三方登录渠道号(发给服务器的登录类型,见Defines.LoginChannel)
public enum SDKEntryType
{
    QQ = 13,        //IOS_QQ登录
    WECHAT = 14,    //IOS_WX登录
}
