/*
 * Gives fixed integer codes for the iOS payment mode, the payment channel and the payment method;
 * the values are explicit, so reordering members keeps each code.
 */
namespace Defines
{
	public enum IosPayTypeE
	{
		Close = 0,
		StoreKit = 1,
		HeePay = 2,
		/// <summary>
		/// All equals StoreKit | HeePay bitwise (1 | 2 = 3).
		/// </summary>
		All = 3,
	}

	public enum PayChannelE
	{
		Pay_Channel_Unknown = 0,
		Pay_Channel_Android = 1,
		Pay_Channel_IOS = 2,
		Pay_Channel_IAPP = 3,
		Pay_Channel_Heepay_Android = 4,
		Pay_Channel_Heepay_IOS = 5,
		Pay_Channel_360 = 6,
		Pay_Channel_And_QQ = 7,
		Pay_Channel_And_WX = 8,
		Pay_Channel_ALi = 9,
		Pay_Channel_BaiDu = 10,
		Pay_Channel_OPPO = 11,
	}

	public enum PayPayTypeE
	{
		PayType_Unknown = 0,
		PayType_Ali = 1,
		PayType_Wechat = 2,
		PayType_TenPay = 3,
		PayType_UnionPay = 4,
		PayType_IOS = 5,
	}
}
