/*
 * Pauses the game when activated with true and unpauses it when activated with false.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour 
{
	void OnActivate(bool isActive)
	{
		if (isActive) {
            GameManager.Instance.PauseGame();
        }
		else {	
			GameManager.Instance.UnpauseGame();
        }
	}
}
