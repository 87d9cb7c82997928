using UnityEngine;

/// <summary>
/// A pickup on the track: the player touching its trigger picks it up once (OnPickup). Coins
/// (type MegaCoin through the base) fill the bonus meter and fly to the HUD at powerUpLevel.
/// </summary>
public class PowerUp : MonoBehaviour
{
	public PowerUpTypes PowerUpType;
	public float powerUpDuration;
	public int powerUpLevel;

	private bool picked = false;

	protected virtual void Start()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (picked || other.gameObject.tag != "Player")
			return;

		picked = true;
		OnPickup(other.gameObject);
	}

	protected virtual void OnPickup(GameObject playerGO)
	{
		gameObject.SetActive(false);

		if (PowerUpType == PowerUpTypes.MegaCoin)
		{
			BonusMeter.Instance.AddCoin();
			if (Lanbenex.UIManager.Instance != null && Lanbenex.UIManager.Instance.hudUIState != null)
			{
				Lanbenex.UIManager.Instance.hudUIState.ShowFlyingCoin((CoinSpawner.CoinSpawnerLevels)powerUpLevel);
			}
		}
	}

	protected virtual void WarningPowerUp()
	{
	}

	protected virtual void RemovePowerUp()
	{
		Destroy(gameObject);
	}
}
