/*
 * A power-up that, on pickup, derives its duration from the turbo run purchase count and hands it
 * to PowerUpsManager. It then destroys its own object and, outside the tutorial, counts the pickup
 * for missions and achievements. The warning and removal steps only defer to the base class.
 */
using UnityEngine;

public class TurboRun : PowerUp
{
	public int[] Duration = new int[] {0,200,300,400,500,600};
	/// <summary>
	/// This is the divisor for each Duration entry. With the default 50, the largest entry, 600,
	/// gives 12.
	/// </summary>
	public int SpeedBoost = 50;
	
	public TurboRun()
	{
	}

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		
		PowerUpType = PowerUpTypes.TurboRun;
	}

	
	protected override void OnPickup(GameObject playerGO)
	{
		base.OnPickup(playerGO);

		// Indexed by purchaseCount like Invisibility and MegaCoin. Count 1 reads 200, and 200 / 50
		// gives 4; integer division drops remainders.
		powerUpDuration = Duration[DataManager .Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseCount] / SpeedBoost;

		GameManager.Instance.AddPowerupCount();
		
		PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.TurboRun, powerUpDuration);
		
		Destroy(gameObject);


        if (GameManager.Instance.currentState.Name != "playingTutorial")
        {
            GameManager.Instance.DataForAchievementsProgress.NumberOfBoostGet++;

            MissionsManager.Singleton.Fetch(MissionEnum.OneItemBoost);
            AchievementsManager.Singleton.Fetch(AchievementEnum.OneItemBoost);
        }
	}
	
	protected override void WarningPowerUp()
	{
		base.WarningPowerUp();
	}
	
	protected override void RemovePowerUp()
	{
		base.RemovePowerUp();
	}
		
}
