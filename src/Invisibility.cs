/*
 * A power-up that, on pickup, takes its duration from the Duration table by the invisibility
 * purchase count. It hands the type and duration to PowerUpsManager and destroys its own object.
 * Outside the tutorial it counts the pickup for missions and achievements. The warning and removal
 * steps forward to the player controller and player to warn, stop blinking and deactivate
 * invisibility.
 */
using UnityEngine;

public class Invisibility : PowerUp
{
	/// <summary>
	/// Indexed by the purchase count, so a count of 2 gives 10, and a count of 0 reads 0.
	/// </summary>
	public int[] Duration = new int[] {0,6,10,14,18,22};
	
	public Invisibility()
	{
	}

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		
		PowerUpType = PowerUpTypes.Invisibility;
	}


	protected override void OnPickup(GameObject playerGO)
	{
		base.OnPickup (playerGO);

		//determine the duration
		powerUpDuration = Duration[DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseCount];

		GameManager.Instance.AddPowerupCount();		
		
		PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.Invisibility, powerUpDuration);
		
		Destroy(gameObject);



        if (GameManager.Instance.currentState.Name != "playingTutorial")
        {
            GameManager.Instance.DataForAchievementsProgress.NumberOfInvisiblityGet++;

            MissionsManager.Singleton.Fetch(MissionEnum.OneItemInvisiblity);
            AchievementsManager.Singleton.Fetch(AchievementEnum.OneItemInvisiblity);
        }
	}
	
	protected override void WarningPowerUp()
	{
		base.WarningPowerUp();
		
		GameManager.Instance.PlayerController.InvisibilityWarning();
		GameManager.Instance.Player.WarningPowerUp();
	}
	
	protected override void RemovePowerUp()
	{
		GameManager.Instance.SendMessageToPlayer("DeactivateInvisibility");
		GameManager.Instance.Player.StopBlinking();
		
		base.RemovePowerUp();
	}
}
