/*
 @Description: This enum class represents all the Sequence types as per the versions
*/

public enum CutSceneState
{
	/// <summary>
	/// Starts at 1, so a zero value is no named state.
	/// </summary>
	Disable = 1,
	MovingForMenu,
	ShowingMenu,
	RunStartAnimation,
	RunStartMaxPosition,
	MovingForPlayer,
	CutSceneFinished
}
