/*
 * Creates a fixed pool of coin sprites under this object in Awake and reuses them in a ring. Each
 * InstantiateCoin call activates the next pooled coin, tells it which side to fly from based on
 * the player's device tilt, restarts its tweens and sets its sprite for the given colour level.
 * ResetFlyCoinGenerator hides the whole pool.
 */
using UnityEngine;

public class FlyingCoinGeneratorScript : MonoBehaviour 
{
	public GameObject	coinPrefab;
	
	public string[]		spriteNames;
		
	int[] levelOfCoin;
	
	Vector3 defaultScale;
	
	public int coinsToSave;
	int coinCounter;
	
	UISprite[] coinsToUse;
	
	int indexToSend;
	
	private void Awake () 
	{
		coinsToUse = new UISprite[coinsToSave];
		// levelOfCoin records the colour level each pooled coin last showed, so a sprite is
		// swapped only when the level changes. It starts at 0, so level 0 keeps the prefab's own
		// sprite.
		levelOfCoin = new int[coinsToSave];
        for (int i = 0; i < coinsToSave; i++)
        {
			coinsToUse[i] = ((GameObject)Instantiate(coinPrefab, Vector3.zero, Quaternion.identity)).GetComponent<UISprite>();
			coinsToUse[i].transform.parent = gameObject.transform;
			coinsToUse[i].transform.localScale = Vector3.one;
			coinsToUse[i].gameObject.SetActiveRecursively(false);
			levelOfCoin[i] = 0;
		}
	}
	
	public void InstantiateCoin(int colorLevel)
	{
		// A tilt past ±0.5 on x picks side 1 or 2: x = -0.7 gives 1, x = 0.8 gives 2 and x = 0.2
		// gives 0.
		if(GameManager.Instance.PlayerController.deviceTilt.x < -0.5f)
		{
			indexToSend = 1;
		}
		else if(GameManager.Instance.PlayerController.deviceTilt.x > 0.5f)
		{
			indexToSend = 2;
		}
		else
		{
			indexToSend = 0;
		}
		
		defaultScale = coinPrefab.transform.localScale;
		coinsToUse[coinCounter].gameObject.SetActiveRecursively(true);
		coinsToUse[coinCounter].gameObject.SendMessage("SetFrom", indexToSend, SendMessageOptions.DontRequireReceiver);
		coinsToUse[coinCounter].gameObject.SendMessage("ResetTweens", SendMessageOptions.DontRequireReceiver);
		coinsToUse[coinCounter].gameObject.transform.parent = gameObject.transform;
		if(levelOfCoin[coinCounter] != colorLevel)
		{
			coinsToUse[coinCounter].spriteName 	= spriteNames[colorLevel];
			levelOfCoin[coinCounter]			= colorLevel;
		}
				
		// The index wraps to 0 after the last slot, so with coinsToSave 5 the sixth call reuses
		// the first coin even if that coin is still flying.
		coinCounter++;
		if(coinCounter >= coinsToSave)
		{
			coinCounter = 0;
		}
	}
	
	public void ResetFlyCoinGenerator()
	{
		for(int i=0;i<coinsToSave;i++)
		{
			coinsToUse[i].gameObject.SetActiveRecursively(false);
		}
	}
}
