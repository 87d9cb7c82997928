/*
 @Description: Single Struct class holding all details of Achievements
*/
using UnityEngine;

/// <summary>
/// A value struct; copies do not share counts, so changes must be written back to the stored
/// instance.
/// </summary>
public struct AchievementsData
{
	/// <summary>
	/// Holds total number of vase breaked.
	/// </summary>
	public int NumberOfVaseBreak;
	
	/// <summary>
	/// Holds total number of trip without dying.
	/// </summary>
	public int NumberOfTripsWithoutDying;
	
	/// <summary>
	/// Holds total number of jumps performed.
	/// </summary>
	public int NumberOfJumps;
	
	/// <summary>
	/// Holds total number of boost got.
	/// </summary>
	public int NumberOfBoostGet;
	
	/// <summary>
	/// Holds total number of invisiblity power gets.
	/// </summary>
	public int NumberOfInvisiblityGet;
	
	/// <summary>
	/// Holds total number of magnets get.
	/// </summary>
	public int NumberOfMagnetsGet;
	
	/// <summary>
	/// Holds total number of mega coins get.
	/// </summary>
	public int NumberOfMegaCoinsGet;
	
	/// <summary>
	/// Holds total number of resurrections used.
	/// </summary>
	public int NumberOfResurrectionUsed;
	
	/// <summary>
	/// Holds total number of turns.
	/// </summary>
	public int NumberOfTurns;
	
	/// <summary>
	/// Holds a single runs distance.
	/// </summary>
	public float NumberOfTripStartDistance;
	
	/// <summary>
	/// Holds total number of crash in objects.
	/// </summary>
	public int NumberOfCrashInBreakableObstacleWithoutDying;
	
	/// <summary>
	/// Holds total disntance of slide.
	/// </summary>
	public float DistanceOfSlide;
	
	/// <summary>
	/// Holds number of tee turns made.
	/// </summary>
	public int NumberOfTTurns;
	
	/// <summary>
	/// Holds the direction of the previous tee turn.
	/// </summary>
	public Segment.TurnDirections previouseTeeTurnDirection;

}

/// <summary>
/// Tracks how many of one utility was bought and its purchase amount.
/// </summary>
public struct UtilitiesData
{
 public UtilitiesTypes type;
 public int purchasedCount;
 public int purchaseAmount;
}

public enum UtilitiesTypes
{
 SmokeAndMirrors,
 NinjaDash,
 NinjaSprint
}

/// <summary>
/// Numbering starts at 1, so a default zero matches no kind.
/// </summary>
public enum ValueEditObjects
{
  Text = 1,
  ScrollValue,
  FilledSprite,
  onOffButton,
  UtilityData,
  BounceIncrease
}
