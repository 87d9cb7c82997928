using UnityEngine;

/// <summary>
/// The coin meter: every coin fills it by one; a full meter empties and adds one to the streak,
/// which is the run's multiplier. A trip resets both.
/// </summary>
public class BonusMeter : MonoBehaviour
{
	private static BonusMeter _instance = null;
	public static BonusMeter Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(BonusMeter)) as BonusMeter;
			return _instance;
		}
	}

	public int MeterMaxValue = 20;

	public int MeterFilledValue { get; private set; }
	public int MeterFillStreak { get; private set; }

	internal void AddCoin()
	{
		if (++MeterFilledValue >= MeterMaxValue)
		{
			MeterFilledValue = 0;
			MeterFillStreak++;
		}
	}

	public void ResetMeterLevel()
	{
		MeterFilledValue = 0;
		MeterFillStreak = 0;
	}
}
