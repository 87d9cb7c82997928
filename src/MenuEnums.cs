/*
     * @Description: This Class holds all enums for Menu
*/

public enum MenuStates
{
	MainMenu,
    ObjectivesMenu,
    StatsMenu,
    StoreMenu,
    OptionsMenu,
    MoreCoins,
	RestartMenu,
	PauseMenu,
	HUD,
	ObjectivesCompletedMenu,
    ContinueMenu,
    PreGameBoostMenu,
    QAMenu,
    /// <summary>
    /// INVALID is -1, outside the 0 to 12 that the other states take in order.
    /// </summary>
    INVALID = -1
}

public enum ObjectivesTypes
{
	NoviceRunner,
	PocketChange,
	Adventure,
	Sprinter,
	PocketChange1,
	Adventure1,
	Sprinter1,
	PocketChange2,
	Adventure2,
	Sprinter2
}

public enum FBGifts
{
  /// <summary>
  /// request is -1, so unknown is 0 and gift is 1.
  /// </summary>
  request  = -1,
  unknown,
  gift
}
