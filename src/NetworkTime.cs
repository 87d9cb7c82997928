/*
 * Keeps a corrected UTC clock. One NetworkTime instance asks three web servers for their Date
 * header and stores the first answer together with the device's UTC time at that moment; UtcNow
 * then adds that offset to the device clock. Run queues callbacks, and OnCallback invokes each one
 * once and then removes it. This happens when a server answers, when the five-second timeout ends
 * or when all requests finish. Pausing clears the cached times, and resuming requests them again.
 */
using UnityEngine;
using System;
using System.Collections;

public delegate void NetworkTimeAction(DateTime? datetime);

public class NetworkTime : MonoBehaviour
{
	public bool UseLocalTime;
	
	/// <summary>
	/// Only the first instance is kept; Run logs an error if none exists.
	/// </summary>
	private static NetworkTime instance;
	
	private static DateTime? internetTime;
	private static DateTime? localTime;
	
    void Awake()
    {
        if (!instance)
        {
			instance = this;
        }
        else
        {
            // On a duplicate, only this component is destroyed, not its game object.
            DestroyObject(this);
        }

		NetworkTime.Run(delegate(DateTime? datetime) { });
	}

	void OnApplicationPause(bool pause) { this.onApplicationPause(pause); }
	void onApplicationPause(bool pause)
	{
		if (pause)
		{
			pendingRequests = 0;
			internetTime = null;
			localTime = null;
		}
		else
		{
			NetworkTime.Run(delegate(DateTime? datetime) { });
		}
	}

	public static DateTime? UtcNow { get {
		// Example: a server time of 12:00:10 against a device time of 12:00:00 gives a 10-second
		// offset, so a later device time of 12:05:00 returns 12:05:10. Returns null until both
		// times are set.
		if (NetworkTime.internetTime.HasValue && NetworkTime.localTime.HasValue) return DateTime.UtcNow.Add(NetworkTime.internetTime.Value.Subtract(NetworkTime.localTime.Value));
		return null;
	} }

	public static bool IsNewDay(DateTime original)
	{
		// False while UtcNow is null; otherwise true when a full day has passed or the day of the
		// month differs, so 23:00 to 01:00 the next day counts even though only two hours have
		// passed.
		return UtcNow.HasValue && ((UtcNow.Value-original).Days >= 1 || UtcNow.Value.Day != original.Day);
	}
	
	public static void Run(NetworkTimeAction onComplete)
	{
		if (NetworkTime.instance) instance.Request(onComplete);
		else Debug.LogError("[NetworkTime] Uninstanced!");
	}
	
	void Request(NetworkTimeAction onComplete)
	{
		if (NetworkTime.UtcNow.HasValue)
		{
			Debug.Log(string.Format("[NetworkTime][{1}] Internet time: {0}",(NetworkTime.internetTime.HasValue?NetworkTime.internetTime.Value.ToString():"null"),(UseLocalTime?"L":"I")));
			onComplete(UtcNow);
			return;
		}
		// In the editor or with UseLocalTime, both times come from the device clock, so the offset
		// is zero.
		if (UseLocalTime || Application.isEditor)
		{
			Debug.Log(string.Format("[NetworkTime] {0}.",(UseLocalTime?"Use local time":"Application is editor")));
			NetworkTime.internetTime = DateTime.UtcNow;
			NetworkTime.localTime = DateTime.UtcNow;
			onComplete(UtcNow);
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("[NetworkTime] Network not reachable.");
			NetworkTime.internetTime = null;
			NetworkTime.localTime = null;
			onComplete(NetworkTime.UtcNow);
			return;
		}
		// Callers are queued and answered together by OnCallback.
		this.onCallback += onComplete;
		
		// While requests are still pending, no second batch is started.
		if (this.pendingRequests > 0) return;
		this.pendingRequests = 0;
		NetworkTime.internetTime = null;
		NetworkTime.localTime = null;
		StartCoroutine(this.timeout());
		StartCoroutine(this.request("http://www.wwp.greenwichmeantime.com/"));
		StartCoroutine(this.request("http://www.google.com"));
		StartCoroutine(this.request("http://www.baidu.com"));
	}

	IEnumerator request(string url)
	{
		try
		{
			// The callback fires when pendingRequests returns to zero.
			this.pendingRequests++;
			WWW request = new WWW(url);
			yield return request;
			this.pendingRequests--;
			string date; if (request.isDone && request.error == null && request.responseHeaders.TryGetValue("DATE", out date))
			{
				// Pairs the server's Date header, converted to UTC, with the device time when the
				// response arrives.
				DateTime idt = date.ToDateTime().ToUniversalTime();
				DateTime ldt = DateTime.UtcNow;
				Debug.Log(string.Format("[NetworkTime] [I: {0}][L: {1}][{2}]",idt,ldt,url));
				// The first successful response wins; later ones only decrement the counter.
				if (!NetworkTime.internetTime.HasValue)
				{
					NetworkTime.internetTime = idt;
					NetworkTime.localTime = ldt;
					this.OnCallback();
				}
			}
		}
		finally
		{
			// When the last request ends, any remaining callbacks run, and they receive null if no
			// server answered.
			if (this.pendingRequests == 0) this.OnCallback();
		}
	}

	IEnumerator timeout()
	{
		try
		{
			yield return new WaitForSeconds(5f);
			// After five seconds, any requests still pending are abandoned and the counter is set
			// to zero, so the callbacks can fire.
			if (this.pendingRequests > 0)
			{
				StopAllCoroutines();
				this.pendingRequests = 0;
			}
		}
		finally
		{
			if (this.pendingRequests == 0) this.OnCallback();
		}
	}

	private int pendingRequests;
	private NetworkTimeAction onCallback;
	private void OnCallback()
	{
		if (this.onCallback == null) return;
		// Snapshots the invocation list, so each subscriber is called once; it is removed even if
		// it throws, and the empty catch keeps one failure from stopping the rest.
		Delegate[] ds = this.onCallback.GetInvocationList();
		if (ds.Length > 0)
		{
			Debug.Log(string.Format("[NetworkTime] Internet time: {0}",(NetworkTime.internetTime.HasValue?NetworkTime.internetTime.Value.ToString():"null")));
			foreach(Delegate d in ds) try
			{
				NetworkTimeAction callback = (NetworkTimeAction)d;
				try
				{
					callback(NetworkTime.UtcNow);
				}
				finally
				{
					this.onCallback -= callback;
				}
			}
			catch {}
		}
	}
}
