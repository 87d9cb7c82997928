 /*
  * Starts an async load of the scene named SceneNameToLoad when the component starts. Each frame
  * it copies the load's progress onto the optional slider. Once the load reports done, it runs
  * AddtiveLoad a single time to initialize Game Center.
  */
 using UnityEngine;
using System.Collections;

public class AddtiveLoadingScript : MonoBehaviour 
{
	 public string SceneNameToLoad;
	
	private AsyncOperation menuSync;
	public  UISlider progressBar;
 	
	private  bool addtiveLoaded;
	
	
	void Load()
	{
		AsyncOperation ao = Application.LoadLevelAsync(SceneNameToLoad);
		
		while(!ao.isDone)
		{
            Debug.Log("%: " + ao.progress);
		}
	}
	
	void AddtiveLoad()
	{
		GameCenterInitialize.Initialize();

	}
	
	IEnumerator Start()
	{
		menuSync = Application.LoadLevelAsync(SceneNameToLoad);

		LoadGameSceneWithProgressScript.Instance.LoadGameScene();
		
		//wait until the scene is loaded
		yield return menuSync; 
	}
	
	void Update()
	{
		if(!menuSync.isDone  && progressBar != null)
		{
			progressBar.sliderValue = menuSync.progress;
		}

		if(menuSync.isDone && addtiveLoaded == false)
		{ 
			AddtiveLoad();
			// Without this flag, the Game Center initialization would run again on every later
			// frame.
			addtiveLoaded = true;
		}
	}
}
