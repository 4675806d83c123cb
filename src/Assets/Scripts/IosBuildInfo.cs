public class IosBuildInfo
{
    // 客户端类型标识 i01 IOS-OK 商店  i02 IOS-OK 平台  i03 IOS-TEST 平台  101 AND-OK 平台  102 AND-OK 商店
    public const string CLIENT_SRC_TYPE = "i03";

    public static string[] PRODUCT_IDENTIFIERS = { "jb_0", "jb_1", "jb_2", "jb_3", "jb_4", "jb_5", "zs_0", "zs_1", "zs_2", "zs_3" , "lb_0", "lb_1" };

    public const string SCHEME_STR = "com.daldavex.jjhbuyu";
}
