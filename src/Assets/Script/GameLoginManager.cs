/// <summary>
/// Lists SDK kinds numbered from 1, so default(emSDKType) matches no member.
/// </summary>
public enum emSDKType
{
	em_TYPE_NONE = 1,
	em_TYPE_360 = 2,
	em_TYPE_Tencent = 3,
	em_TYPE_SHARE = 4,
	em_TYPE_ALIPAY = 5,
	em_TYPE_BAIDU = 6,
	em_TYPE_OPPO = 7,
}
