/// <summary>
/// Fixed texts of the age check and the coupon screen: the server commands they send, the date
/// format of the birthday, the error field of an answer and the loca keys of their popups.
/// </summary>
public static class CommonConstants
{
	public const string DATE_FORMAT = "yyyy-MM-dd";
	public const string SERVER_COMMAND_SET_BIRTHDATE = "player/setBirthdate";
	public const string SERVER_COMMAND_REDEEM_COUPON = "player/redeemCoupon";
	public const string ERROR = "error";
	public const string LOCA_COUPON_CAPTION = "coupon_caption";
	public const string LOCA_COUPON_GOT = "coupon_got";
	public const string LOCA_COUPON_ERROR_CAPTION = "coupon_error_caption";
	public const string LOCA_COUPON_ERROR = "coupon_error";
}
