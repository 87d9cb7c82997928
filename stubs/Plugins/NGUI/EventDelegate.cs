// Stand-in for NGUI's EventDelegate: a list entry that calls back, run in order, one-shot entries dropped after they run.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;
	bool mOneShot;

	public EventDelegate(Callback call) { mCallback = call; }

	// Runs a snapshot of the list: entries added meanwhile wait for the next run, entries removed meanwhile are skipped.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (!list.Contains(del)) continue;
			if (del.mOneShot) list.Remove(del);
			if (del.mCallback != null) del.mCallback();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		EventDelegate del = list.Find(d => d.mCallback == callback);
		if (del != null) return del;
		del = new EventDelegate(callback) { mOneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(d => d.mCallback == callback) > 0;
	}
}
