using UnityEngine;

/// <summary>
/// Lays a row of coinCount coins (PowerBall pickups) along its forward when its segment is made,
/// at the coin level bought with the CoinsValue upgrade, and counts them for the run.
/// </summary>
public class CoinSpawner : MonoBehaviour
{
	// Index of the coin's value (PowerBall.CoinValues) and of its HUD sprite.
	public enum CoinSpawnerLevels
	{
		Level1,
		Level2,
		Level3,
		Level4,
		Level5,
		Level6
	}

	public PowerBall coinPrefab;
	public int coinCount = 5;
	public float spacing = 2f;

	private void Start()
	{
		int level = Mathf.Clamp(DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseCount, 0, (int)CoinSpawnerLevels.Level6);
		for (int i = 0; i < coinCount; i++)
		{
			PowerBall coin = (PowerBall)Instantiate(coinPrefab, transform.position + transform.forward * spacing * i, transform.rotation);
			coin.gameObject.SetActive(true);
			coin.transform.parent = transform;
			coin.powerUpLevel = level;
		}
		GameManager.Instance.CoinsSpawnedInLevel += coinCount;
	}
}
