/*
 @Description: This enum class represents all the mission in Game
*/

public enum MissionEnum 
{
	
	TotalMeters,
	TotalCoins,
	TotalCostCoins,
	TotalUseWings,
	TotalUseSprint,
	TotalDestroy,
	/// <summary>
	/// Groups start at 10 and 20; OneDestory and DailyMission1 follow on as 12 and 24.
	/// </summary>
	OneMeters = 10,
	OneCoins,
	OneDestory,
	OneJump,
	OneTurn,
	OneItemMegaCoin = 20,
	OneItemMagnet,
	OneItemInvisiblity,
	OneItemBoost,
	DailyMission1
}

public enum MissionStatus
{
	LevelTag,
	LevelProgress,
	TotalComplete,
	NormalComplete,
    DailyComplete,
	DailyRemain
}
