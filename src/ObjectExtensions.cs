using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Conversions used on JSON values, HTTP dates and times.
/// </summary>
public static class ObjectExtensions
{
	public static int ToInt32(this object o) {
		return Convert.ToInt32(o, CultureInfo.InvariantCulture);
	}

	public static DateTime ToDateTime(this object o) {
		return DateTime.Parse(o.ToString(), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// "hh:mm:ss", hours not wrapped at a day.
	/// </summary>
	public static string ToString2(this TimeSpan time) {
		return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}

	/// <summary>
	/// The items that pass the filter, in random order.
	/// </summary>
	public static List<T> RandomList<T>(this IEnumerable<T> items, Func<T, bool> filter) {
		List<T> list = new List<T>();
		foreach (T item in items) {
			if (filter(item))
				list.Insert(UnityEngine.Random.Range(0, list.Count + 1), item);
		}
		return list;
	}
}
