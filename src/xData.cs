using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// 在场景中放一个unity obj监听生命周期，并且不销毁。
/// </summary>
public class xData : MonoBehaviour {

    private static bool isInstantiated;

    public static bool IsInstantiated
    {
        get
        {
            return isInstantiated;
        }
    }
	
	void Awake () {
		if(!IsInstantiated)
		{
			isInstantiated = true;
			DontDestroyOnLoad(gameObject);
			xDataPrefs.Init(SystemInfo.deviceUniqueIdentifier);
		}
		else
		{
			Destroy(this);
			return;
	    }
	}
	
    void OnDestroy()
    {
		xDataPrefs.SaveAll();
    }

	void OnApplicationPause(bool isPause)
	{
		//Notice on IOS Platform的时候，按Home键，由于用的是AH键，信息并不会马上发送出去，处理卸载进程被强制结束，没有执行ONDESTORY方法
		if(isPause)
		{
			xDataPrefs.SaveAll();
		}
	}
	
	void OnApplicationQuit()
	{
		xDataPrefs.SaveAll();
	}
}
