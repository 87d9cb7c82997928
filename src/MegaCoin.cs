/*
 * A power-up that, on pickup, adds a flat coin amount picked from CoinValues by the mega coin
 * purchase count. It then plays a sound, counts the pickup, destroys itself and refreshes the HUD
 * coin total when that UI exists. Outside the tutorial it also feeds mission and achievement
 * progress.
 */
using UnityEngine;

public class MegaCoin : PowerUp
{
	public int[] CoinValues = new int[] { 0, 50, 100, 150, 200, 250 };
	
	public MegaCoin()
	{
	}

	/// <summary>
	/// This Start does not call a base Start; it only sets the type.
	/// </summary>
	private void Start () 
	{
		PowerUpType = PowerUpTypes.MegaCoin;
	}
	
	protected override void OnPickup(GameObject playerGO)
	{
        // The bounds check logs an error and grants nothing when the count runs past the table.
        // Otherwise a count of 3 grants 150.
        if (CoinValues.Length > 0 && DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount < CoinValues.Length)
        {
           GameManager.Instance.AddCoin(CoinValues[DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount]);
        }
        else
        {
            Debug.LogError("Mega Coin Power Upgrade Logic Error:  Coin Values Count: " + CoinValues.Length + " , Upgrade Level: " + DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount);
        }



		SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.GetMegaStar, false);


		GameManager.Instance.AddPowerupCount();

		RemovePowerUp();

		if (Lanbenex.UIManager.Instance != null && Lanbenex.UIManager.Instance.hudUIState != null)
        {
          Lanbenex.UIManager.Instance.hudUIState.SetCoins(GameManager.Instance.CoinsCollected);
        }

        if (GameManager.Instance.currentState.Name != "playingTutorial")
        {
            GameManager.Instance.DataForAchievementsProgress.NumberOfMegaCoinsGet++;

            MissionsManager.Singleton.Fetch(MissionEnum.OneItemMegaCoin);
            AchievementsManager.Singleton.Fetch(AchievementEnum.OneItemMegaCoin);

        }
	}
	
	protected override void RemovePowerUp()
	{
		Destroy(gameObject);
	}
	
	protected override void WarningPowerUp()
	{
	}
}
