/// <summary>
/// Keys of the language table that the code names by constant.
/// </summary>
public class I18nName
{
	/// <summary>
	/// Only the string values are looked up; a constant can be renamed freely, but changing a value
	/// needs the same key in the language table.
	/// </summary>
	public const string TxtActivityOvercharge = "txt_activity_overcharge";
	public const string TxtFriendDeleteSucc = "txt_friend_delete_succ";
	public const string TxtGiveMonthCard = "txt_give_month_card";
	public const string TxtHadBuy = "txt_had_buy";
	public const string TxtLimitBuy = "txt_limit_buy";
	public const string TxtNoBlack = "txt_no_black";
	public const string TxtNoEnemy = "txt_no_enemy";
	public const string TxtNoFriend = "txt_no_friend";
	public const string TxtStickerTryLoading = "txt_sticker_try_loading";
	public const string TxtStoreFirstBuyDouble = "txt_store_first_buy_double";
	public const string TxtStoredOvercharge = "txt_stored_overcharge";
	public const string TxtTraceCancelFailed = "txt_trace_cancel_failed";
	public const string TxtTraceCancelSuccess = "txt_trace_cancel_success";
	public const string TxtTraceFailed = "txt_trace_failed";
	public const string TxtTraceSuccess = "txt_trace_success";
	public const string TxtVipOvercharge = "txt_vip_overcharge";
}
