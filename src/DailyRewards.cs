/*
 * Tracks a daily claim streak and shows it on a row of day slots, keeping claim time, claim count,
 * visit time and visit count in xDataPrefs under the "DailyRewards" group. OnEnable moves the
 * visit count forward once per new day and resets all four values after a gap of two or more days.
 * RefreshDays then marks the slot for that count and shows its reward. OnReceive records a claim
 * through a NetworkTime callback and grants the shown reward. Update counts down to the next UTC
 * midnight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyRewards : MonoBehaviour
{
	public UIButton btnReceive;
	public UILabel labRemainTime;
	public UILabel labRewards;

	public List<int> rewards;
	public List<Transform> days;

	/// <summary>
	/// Claimed days capped at 5, shared statically with other code; for example, ReceiveDays 7
	/// gives 5.
	/// </summary>
	public static int DailyRewardsCount = 0;

	private string index = "DailyRewards";

	private DateTime ReceiveTime
	{
		get { return xDataPrefs.Get<DateTime>(index, "ReceiveTime"); }
		set { xDataPrefs.Set(index, "ReceiveTime", value); }
	}

	private int ReceiveDays
	{
		get { return xDataPrefs.Get<int>(index, "ReceiveDays"); }
		set { xDataPrefs.Set(index, "ReceiveDays", value); }
	}

	private DateTime TodayTime
	{
		get { return xDataPrefs.Get<DateTime>(index, "TodayTime"); }
		set { xDataPrefs.Set(index, "TodayTime", value); }
	}

	private int TodayCount
	{
		get { return xDataPrefs.Get<int>(index, "TodayCount"); }
		set { xDataPrefs.Set(index, "TodayCount", value); }
	}

	private bool IsNewDay
	{
		get { return NetworkTime.IsNewDay(ReceiveTime); }
	}

	/// <summary>
	/// True only when both the last claim and the last counted visit fall before the current day,
	/// so re-enabling the panel on the same day does not count it twice.
	/// </summary>
	private bool IsNewToday
	{
		get { return NetworkTime.IsNewDay(ReceiveTime) && NetworkTime.IsNewDay(TodayTime); }
	}

	void Awake()
	{
		// Needs rewards to have at least days.Count entries, or indexing throws.
		for (int i = 0; i < days.Count; ++i)
		{
			days[i].FindChild("labRewards").GetComponent<UILabel>().text = rewards[i].ToString();
		}
	}

	void OnEnable()
	{
		UIEventListener.Get(btnReceive.gameObject).onClick = OnReceive;
		if (IsNewToday)
		{
			// A gap of two or more calendar days since the last claim wipes all four stored values.
			// The current day then counts as day 1 again.
			if ((NetworkTime.UtcNow.Value.Date - ReceiveTime.Date).Days >= 2)
			{
				Debug.Log(string.Format("Break after day {0}", ReceiveDays));
				ReceiveTime = default(DateTime);
				ReceiveDays = 0;
				TodayTime = default(DateTime);
				TodayCount = 0;
			}
			// Storing the visit time here is what makes IsNewToday false for the rest of the day.
			TodayTime = NetworkTime.UtcNow.Value;
			TodayCount++;
		}
		RefreshDays();
	}

	void OnReceive(GameObject go)
	{
		DataManager.Instance.Play_ButtonClickSound();
		NetworkTime.Run(datetime =>
		{
			if (datetime.HasValue && IsNewDay)
			{
				ReceiveTime = datetime.Value;
				ReceiveDays++;
				// The reward is read back from the label that RefreshDays filled, negated for
				// DecreaseCoins; a label that is not an integer makes int.Parse throw.
				DataManager.Instance.DecreaseCoins(-int.Parse(labRewards.text));
				Debug.Log(string.Format("Receive at day {0}|{1}", ReceiveDays, ReceiveTime));
				RefreshDays();
				DailyRewardsCount = ReceiveDays >= 5 ? 5 : ReceiveDays;
			}
		});
	}

	void RefreshDays()
	{
		for (int i = 0; i < days.Count; ++i)
		{
			var day = i + 1;
			var labDayComponent = days[i].FindChild("labDay").GetComponent<UILabel>();
			labDayComponent.color = Color.black;
			labDayComponent.effectColor = Color.white;
			labDayComponent.text = string.Format(Localization.Localize("DC-labDay"),
				day < days.Count ? day.ToString() : string.Format("{0}+", days.Count));
		}
		// For example, TodayCount 9 with 7 slots shows slot 7, and TodayCount 0 (no day counted yet,
		// as when first opened offline) shows slot 1.
		var today = Mathf.Clamp(TodayCount, 1, days.Count);
		var labTodayComponent = days[today - 1].FindChild("labDay").GetComponent<UILabel>();
		labTodayComponent.color = Color.white;
		labTodayComponent.effectColor = Color.black;
		labTodayComponent.text = Localization.Localize("DC-labToday");
		labRewards.text = rewards[today - 1].ToString();
		// The button stays disabled until NetworkTime reports a new day relative to the last
		// claim.
		btnReceive.GetComponent<UIButtonEnabled>().isEnabled = IsNewDay;
	}

	void Update()
	{
		var strTime = "00:00:00";
		if (!IsNewDay)
		{
			if (NetworkTime.UtcNow.HasValue)
			{
				// Time left until UTC midnight; for example, 18:30:00 UTC leaves 05:30:00.
				strTime = (TimeSpan.FromDays(1).Subtract(NetworkTime.UtcNow.Value.TimeOfDay)).ToString2();
			}
			else
			{
				strTime = "23:59:59";
			}
		}
		labRemainTime.text = Localization.Localize("DC-labTime") + strTime;
	}
}
