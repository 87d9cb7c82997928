/*
 @Description: Book Of All Achievements
*/

public enum AchievementEnum 
{
	/// <summary>
	/// Values step by three from 1 to 43, so they differ numerically from the same-named members of
	/// MissionEnum.
	/// </summary>
	TotalMeters = 1,
	TotalCoins = 4,
	TotalCostCoins = 7,
	TotalUseWings = 10,
	TotalUseSprint = 13,
	TotalDestroy = 16,
	OneMeters = 19,
	OneCoins = 22,
	OneDestory = 25,
	OneJump = 28,
	OneTurn = 31,
	OneItemMegaCoin = 34,
	OneItemMagnet = 37,
	OneItemInvisiblity = 40,
	OneItemBoost = 43
}
