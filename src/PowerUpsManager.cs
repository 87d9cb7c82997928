/*
 * Active power-ups live in timeLeft, keyed by type; the Is* properties only check whether a key is
 * there. PickedPowerUp adds or tops up an entry and starts its effect through Begin. Each unpaused
 * frame, Update counts every entry down, calls Warn once when it enters the warning window and
 * calls End at zero. End removes the entry and undoes the effect. While the magnet is active,
 * Update also pulls nearby coins.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the timed power-ups by type (seconds of game time, frozen while paused): starts the effect
/// on the player, warns warningTime before the end, ends it. Picking an active one again tops its
/// time up to the new duration.
/// </summary>
public class PowerUpsManager : MonoBehaviour
{
	private static PowerUpsManager _instance = null;
	public static PowerUpsManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(PowerUpsManager)) as PowerUpsManager;
			return _instance;
		}
	}

	public int turboRunSpeed = 50;
	public float warningTime = 2f;
	// The magnet pulls coins this near to the player, at this speed.
	public float magnetRange = 8f;
	public float magnetSpeed = 30f;

	private Dictionary<PowerUpTypes, float> timeLeft = new Dictionary<PowerUpTypes, float>();
	/// <summary>
	/// Types whose Warn has already run for their current time. End clears the entry, and so does
	/// picking the type again, so Warn runs at most once per stretch of time.
	/// </summary>
	private List<PowerUpTypes> warned = new List<PowerUpTypes>();

	public bool IsBoostActivated
	{
		get { return timeLeft.ContainsKey(PowerUpTypes.TurboRun); }
	}

	public bool IsInvisibilityActivated
	{
		get { return timeLeft.ContainsKey(PowerUpTypes.Invisibility); }
	}

	public bool IsMagnetActivated
	{
		get { return timeLeft.ContainsKey(PowerUpTypes.CoinMagnet); }
	}

	public bool IsRessurectionActivated
	{
		get { return timeLeft.ContainsKey(PowerUpTypes.Ressurection); }
	}

	public void PickedPowerUp(PowerUpTypes type, float duration)
	{
		bool active = timeLeft.ContainsKey(type);
		// For example, TurboRun with 1.5 left picked again with duration 5 gets 5, but one with 3
		// left picked with 1 keeps 3.
		timeLeft[type] = active ? Mathf.Max(timeLeft[type], duration) : duration;
		// A new type starts fresh. An active, warned type has its warning undone and its full
		// effect restored. An active, unwarned type only gets its time changed.
		if (!active)
			Begin(type, false);
		else if (warned.Remove(type))
			Begin(type, true);
	}

	public void CancelPickedPowerUp(PowerUpTypes type)
	{
		if (timeLeft.ContainsKey(type))
			End(type);
	}

	public void ClearAll()
	{
		// The keys are copied because End removes from timeLeft inside the loop.
		foreach (PowerUpTypes type in new List<PowerUpTypes>(timeLeft.Keys))
			End(type);
	}

	private void Update()
	{
		if (timeLeft.Count == 0 || GameManager.Instance.IsPaused())
			return;

		foreach (PowerUpTypes type in new List<PowerUpTypes>(timeLeft.Keys))
		{
			// For example, with 2.1 left, warningTime 2 and a frame of 0.2, this gives 1.9 and the
			// warning runs. If the time reaches 0 or below, End runs and Warn is skipped that
			// frame.
			float left = timeLeft[type] -= Time.deltaTime;
			if (left <= 0)
			{
				End(type);
			}
			else if (left <= warningTime && !warned.Contains(type))
			{
				warned.Add(type);
				Warn(type);
			}
		}
		if (IsMagnetActivated)
		{
			PullCoins();
		}
	}

	private void PullCoins()
	{
		// Toward where the player will be at the next step, so the coin meets him there.
		PlayerController controller = GameManager.Instance.PlayerController;
		Vector3 target = controller.transform.position + controller.transform.forward * controller.Speed * Time.deltaTime;
		foreach (PowerBall coin in FindObjectsOfType(typeof(PowerBall)))
		{
			if (Vector3.Distance(coin.transform.position, target) < magnetRange)
			{
				coin.transform.position = Vector3.MoveTowards(coin.transform.position, target, magnetSpeed * Time.deltaTime);
			}
		}
	}

	// again: picked again during its warning, so the full effect comes back.
	private void Begin(PowerUpTypes type, bool again)
	{
		PlayerController controller = GameManager.Instance.PlayerController;
		if (type == PowerUpTypes.TurboRun)
		{
			if (again)
			{
				// Sets both speeds at once and turns the fire effect back on; ActivatePowerUp also
				// stops it blinking.
				controller.wantedSpeed = controller.Speed = turboRunSpeed;
				PowerUpEffectManager.instance.ActivatePowerUp(type);
			}
			else
			{
				controller.ActivateTurboSpeed(turboRunSpeed);
			}
		}
		else if (type == PowerUpTypes.Invisibility)
		{
			GameManager.Instance.Player.ActivateInvisibility();
		}
		else if (type == PowerUpTypes.CoinMagnet)
		{
			GameManager.Instance.Player.MagnetParticlesScript.p.gameObject.SetActiveRecursively(true);
		}
	}

	private void Warn(PowerUpTypes type)
	{
		if (type == PowerUpTypes.TurboRun)
		{
			GameManager.Instance.PlayerController.SendMessage("TurboSpeedWarningSpeed", turboRunSpeed);
		}
		else if (type == PowerUpTypes.Invisibility)
		{
			GameManager.Instance.PlayerController.InvisibilityWarning();
			GameManager.Instance.Player.WarningPowerUp();
		}
	}

	private void End(PowerUpTypes type)
	{
		// The entries are removed first, so the Is* properties already report the type as inactive
		// while its end effects run.
		timeLeft.Remove(type);
		warned.Remove(type);
		if (type == PowerUpTypes.TurboRun)
		{
			GameManager.Instance.PlayerController.DeactivateTurboSpeed(turboRunSpeed);
			PowerUpEffectManager.instance.DeactivatePowerUp(type);
			SoundsManager.Instance.StopSound(SoundsManager.LevelSoundsEnum.FireSpeedLoop);
		}
		else if (type == PowerUpTypes.Invisibility)
		{
			GameManager.Instance.Player.DeactivateInvisibility();
			GameManager.Instance.Player.StopBlinking();
		}
		else if (type == PowerUpTypes.CoinMagnet)
		{
			GameManager.Instance.Player.MagnetParticlesScript.p.gameObject.SetActiveRecursively(false);
		}
	}
}
