/// <summary>
/// 一局结束后的操作类型
/// </summary>
public enum RoundEndOperationType
{
	FirstGiftCoin = 1,
	GiftCoin = 2,
	Lottery = 3,
	HeroTrial = 4,
	ShowVideoAds = 5,
	ShowImageAds = 6,
	ShowGiftCountdown = 7,
	/// <summary>
	/// No member is zero, so default(RoundEndOperationType) matches none of these values.
	/// </summary>
	None = 8,
}
