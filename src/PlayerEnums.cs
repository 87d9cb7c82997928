/*
 @Description: This class has all enums needed to be file by player
*/

public enum DustCategories
{
	/// <summary>
	/// Values start at 1, so OnJump is 2, OnTrip 3 and OnDeath 4, and no member is 0.
	/// </summary>
	OnSlide = 1,
	OnJump,
	OnTrip,
    OnDeath
}

public enum AnimationTypes
{
	/// <summary>
	/// Members count up from 0 in order, so run is 0 and jump_death_fall_over is 25.
	/// </summary>
	run,
    jump,
    jump_start,
    jump_loop,
    jump_end,
    slide_start,
    slide_loop,
    slide_end,
    trip,
    fall_start,
    fall_loop,
    left_wall_run_start,
    left_wall_run_loop,
    left_wall_run_to_right_wall_run,
    right_wall_run_loop,
    right_wall_run_to_left_wall_run,
    left_wall_run_end,
    right_wall_run_start,
    right_wall_run_end,
    throw1,
	limp_run,
	limp_death,
	super_run,
	no_sliding_obstacle_death,
	no_jump_obstacle_death,
	jump_death_fall_over
}
