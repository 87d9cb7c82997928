using UnityEngine;
using System.Collections.Generic;

public class Platforms : MonoBehaviour
{
	public enum Platform
	{
		Unknown, iOS, Android, Amazon,
	}
	public static Platform Current
    {
		get
		{
			Platform platform = Platform.Unknown;
			#if UNITY_IPHONE
				platform = Platform.iOS;
			#elif UNITY_ANDROID
				platform = Platform.Android;
			#elif UNITY_AMAZON
				platform = Platform.Amazon;
			#endif
			return platform;
		}
	}
	
	public List<Platform> platform;
    
    void Awake()
	{
		this.gameObject.SetActive(this.platform.Contains(Platforms.Current));
	}
}
