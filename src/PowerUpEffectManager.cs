using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the power-up effects on the player's character: the boost fire for TurboRun, a see-through
/// material for Invisibility. Toggling an effect makes it blink (the warning) until it is
/// activated or deactivated again.
/// </summary>
public class PowerUpEffectManager : MonoBehaviour
{
	private static PowerUpEffectManager _instance = null;
	public static PowerUpEffectManager instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(PowerUpEffectManager)) as PowerUpEffectManager;
			return _instance;
		}
	}

	public float blinkInterval = 0.15f;
	public float invisibleAlpha = 0.35f;

	private List<PowerUpTypes> blinking = new List<PowerUpTypes>();
	private float blinkTime;
	private bool blinkShown = true;

	public void ActivatePowerUp(PowerUpTypes type)
	{
		blinking.Remove(type);
		Show(type, true);
	}

	public void DeactivatePowerUp(PowerUpTypes type)
	{
		blinking.Remove(type);
		Show(type, false);
	}

	public void TogglePowerUp(PowerUpTypes type)
	{
		if (!blinking.Contains(type))
			blinking.Add(type);
	}

	private void Update()
	{
		if (blinking.Count == 0 || (blinkTime += Time.deltaTime) < blinkInterval)
			return;

		blinkTime = 0;
		blinkShown = !blinkShown;
		foreach (PowerUpTypes type in blinking)
			Show(type, blinkShown);
	}

	private void Show(PowerUpTypes type, bool on)
	{
		Player player = GameManager.Instance.Player;
		if (type == PowerUpTypes.TurboRun && player.PlayerBoostFireGO != null)
		{
			player.PlayerBoostFireGO.SetActive(on);
		}
		else if (type == PowerUpTypes.Invisibility && player.PlayerMaterial != null)
		{
			Color color = player.PlayerMaterial.color;
			color.a = on ? invisibleAlpha : 1f;
			player.PlayerMaterial.color = color;
		}
	}
}
