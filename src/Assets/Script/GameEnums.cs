/// <summary>
/// Gives integer codes for exchange results and kinds, fish texture swaps, guide layers, mail
/// attachment results, red points, bank data and shop tabs. emExchangeType, emRedPointModel and
/// emBankDataType start at 1, so their default 0 matches no member. emShopTab brackets the real
/// tabs 1 to 3 with Invalid (0) and Max (4).
/// </summary>
public enum emExchangeCallback
{
	em_TYPE_EXCEPTION = 0,
	em_TYPE_SUCCESS = 1,
	em_TYPE_NOSTORE = 2,
	em_TYPE_PEARL_NOT_ENOUGH = 3,
	em_TYPE_SOLD_OUT = 4,
	em_TYPE_PASSWORD_ERROR = 5,
}

public enum emExchangeType
{
	em_TYPE_RECORD = 1,
	em_TYPE_REAL = 2,
	em_TYPE_VIRTUAL = 3,
	em_TYPE_UNKNOW = 4,
}

public enum emFishTexType
{
	em_Type_None = 0,
	em_Type_Ori2GoldTex = 1,
	em_Type_Gold2OriTex = 2,
}

public enum emGuideLayer
{
	Default = 0,
	guide = 1,
	maskFish = 2,
	ngui = 3,
}

public enum emMailAttachment
{
	em_MAIL_ATTACHMENT_FAIL = 0,
	em_MAIL_ATTACHMENT_SUCCESS = 1,
	em_MAIL_ATTACHMENT_NO_ITEM = 2,
	em_MAIL_ATTACHMENT_NUM_LESS = 3,
	em_MAIL_ATTACHMENT_GET_ALREADY = 4,
}

public enum emRedPointModel
{
	em_RED_POINT_MAIL = 1,
}

public enum emBankDataType
{
	em_Bank_Coin = 1,
	em_Bank_Charm = 2,
}

public enum emShopTab
{
	em_Shop_Invalid = 0,
	em_Shop_Coin = 1,
	em_Shop_Diamond = 2,
	em_Shop_Gift = 3,
	em_Shop_Max = 4,
}

public enum fishType
{
	FISH_ICE_SMALLEST = 13,
	FISH_BOMB_3 = 21,
	FISH_BOMB_ALL = 22,
	FISH_ICE_BOMB = 23,
	FISH_CAIDAI = 24,
}
