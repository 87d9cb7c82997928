/*
 * On pickup, adds coins from CoinValues indexed by powerUpLevel, so level 2 adds 25. It registers
 * under the MegaCoin type.
 */
using UnityEngine;

public class PowerBall : PowerUp
{
	public int[] CoinValues = new int[] {10,15,25,35,45,55};
	public PowerBall()
	{
	}
	
	protected override void Start()
	{
		base.Start();
		
		PowerUpType = PowerUpTypes.MegaCoin;
	}

	protected override void OnPickup(GameObject playerGO)
	{
		base.OnPickup(playerGO);
		
		GameManager.Instance.AddCoin(CoinValues[powerUpLevel]);
	}

}
