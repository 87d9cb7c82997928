using UnityEngine;

/// <summary>
/// Coin magnet pickup: for its time the player pulls in the coins around him.
/// </summary>
public class Magnet : PowerUp
{
	/// <summary>
	/// Seconds of pull, indexed by the CoinMagnet purchaseCount like the other pickups: 0 (never
	/// bought) gives none.
	/// </summary>
	public int[] Duration = new int[] {0,6,10,14,18,22};
	
	protected override void Start () 
	{
		base.Start();
		PowerUpType = PowerUpTypes.CoinMagnet;
	}
	
	protected override void OnPickup(GameObject playerGO)
	{
		base.OnPickup (playerGO);
		powerUpDuration = Duration[DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseCount];
		GameManager.Instance.AddPowerupCount();
		PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.CoinMagnet, powerUpDuration);
		Destroy(gameObject);
        // Tutorial pickups are kept out of the progress tally, missions and achievements.
        if (GameManager.Instance.currentState.Name != "playingTutorial")
        {
            GameManager.Instance.DataForAchievementsProgress.NumberOfMagnetsGet++;
            MissionsManager.Singleton.Fetch(MissionEnum.OneItemMagnet);
            AchievementsManager.Singleton.Fetch(AchievementEnum.OneItemMagnet);
        }
	}
}
