using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timers and downloads for plain classes. They run on one hidden object, created on first use
/// and kept across scene loads. Timers count real time, so they also run while the game is paused.
/// </summary>
public class InitCoroutine : MonoBehaviour
{
	private static InitCoroutine host;
	private List<ICT> timers = new List<ICT>();
	private float lastTime;

	private static InitCoroutine Host {
		get {
			if (host == null) {
				GameObject go = new GameObject("InitCoroutine");
				DontDestroyOnLoad(go);
				host = go.AddComponent<InitCoroutine>();
				host.lastTime = Time.realtimeSinceStartup;
			}
			return host;
		}
	}

	/// <summary>
	/// Calls action after seconds: Once fires once and closes, Loop fires every period, Idle fires
	/// once and waits for Restart. With run false the timer waits for Start.
	/// </summary>
	public static ICT Timer(float seconds, Action action, ICTType type, bool run) {
		return Timer2(seconds, () => { action(); return true; }, type, run);
	}

	/// <summary>
	/// Calls poll every period until it returns true, then ends as its type says.
	/// </summary>
	public static ICT Timer2(float seconds, Func<bool> poll, ICTType type, bool run) {
		ICT timer = new ICT(seconds, poll, type);
		Host.timers.Add(timer);
		if (run)
			timer.Start();
		return timer;
	}

	/// <summary>
	/// Downloads an image; onLoaded runs only when it arrives.
	/// </summary>
	public static void FetchAndShowRemoteImage(string url, FASRICallback onLoaded) {
		Host.StartCoroutine(Fetch(url, onLoaded));
	}

	private static IEnumerator Fetch(string url, FASRICallback onLoaded) {
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
			onLoaded(www.texture);
	}

	void Update() {
		float deltaTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		foreach (ICT timer in timers.ToArray()) {
			if (!timer.Advance(deltaTime))
				timers.Remove(timer);
		}
	}
}

/// <summary>
/// A timer handle of InitCoroutine.
/// </summary>
public class ICT
{
	private float seconds;
	private Func<bool> tick;
	private ICTType type;
	private float elapsed;
	private bool running;
	private bool closed;

	internal ICT(float seconds, Func<bool> tick, ICTType type) {
		this.seconds = seconds;
		this.tick = tick;
		this.type = type;
	}

	public void Start() {
		running = !closed;
	}

	public void Stop() {
		running = false;
	}

	public void Restart() {
		elapsed = 0;
		Start();
	}

	public void Close() {
		closed = true;
		running = false;
	}

	/// <summary>
	/// Returns false once the timer is closed.
	/// </summary>
	internal bool Advance(float deltaTime) {
		if (running && (elapsed += deltaTime) >= seconds - 0.0001f) {
			elapsed = 0;
			running = type == ICTType.Loop;
			if (!tick())
				running = !closed;
			else if (type == ICTType.Once)
				Close();
		}
		return !closed;
	}
}
