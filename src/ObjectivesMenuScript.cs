/*
 * Lists every objective with its earned state. InitializeMenu builds one filled prefab row per
 * objective from DataManager and parents it into a grid; each ShowMenu refreshes those rows.
 * Unearned objectives whose name contains "SECRET MULTIPLIER" are hidden. The first fill ever
 * shows an explanatory popup, remembered in PlayerPrefs. The debug GUI steps a static indexCounter
 * through the objectives to mark them earned or unearned through AchievementManager.
 */
using UnityEngine;

public class ObjectivesMenuScript : Menu 
{
	private UITweener ObjectivesMenuTweener;
	private bool isOpen;
	public UITweener[] AllMenuButtons;
	private Vector3 defaultPosition;
	
	ConditionBasedObjectEnablerScript[] AllObjectives;
	
	public UIScrollView scrollMenu;
	public Vector3 scrollDefaultPos;
	
	public GameObject objectivePrefab;
	public UIGrid objectiveParent;
	
	ConditionBasedObjectEnablerScript tempObjective;
	GameObject tempGameObject;
	UIDragScrollView tempPanel;
	
	string DebugInfo = " ";
	/// <summary>
	/// Static, so the debug position is shared by every instance and survives closing and reopening
	/// the menu.
	/// </summary>
	static int indexCounter;
	protected override void InitializeMenu()
	{
		ID = "ObjectivesMenu";
		if(MenuManager.Instance != null)
			MenuManager.Instance.AddMenu(ID,this);
		
		ObjectivesMenuTweener = gameObject.GetComponent<UITweener>();
		defaultPosition = gameObject.transform.position;
		
		Achievement[] achievements = DataManager.Instance.GetObjectivesArray();
		AllObjectives = new ConditionBasedObjectEnablerScript[achievements.Length];
		
		for(int i=0;i<achievements.Length;i++)
		{
			tempGameObject = Instantiate(objectivePrefab,Vector3.zero, Quaternion.identity) as GameObject;
			tempObjective = tempGameObject.GetComponent<ConditionBasedObjectEnablerScript>();
			tempPanel = tempGameObject.GetComponent<UIDragScrollView>();
			if(i < 10)
				tempObjective.gameObject.name = "Objective0" + i;
			else
				tempObjective.gameObject.name = "Objective" + i;
			// Each row gets its earned state and description before being parented, so it starts
			// out correct even before the first ShowMenu.
			tempObjective.SetValue(achievements[i].Earned,string.Empty,achievements[i].Description);
			tempObjective.transform.parent = objectiveParent.gameObject.transform;
			tempPanel.scrollView = scrollMenu;
			tempObjective.transform.localScale = Vector3.one;
			tempObjective.transform.localPosition = new Vector3(tempObjective.transform.localPosition.x,tempObjective.transform.localPosition.y,-1);
			tempObjective.index = i;
			AllObjectives[i] = tempObjective;
		}
		
		// Fixed start height for the list; SetAllValues returns to this same value on every
		// refresh.
		scrollMenu.transform.localPosition = new Vector3(0,280,0);
		
		objectiveParent.repositionNow = true;
		scrollMenu.ResetPosition();
		scrollMenu.SetValue(1);
		
		NGUITools.SetActive(gameObject, false);
	}

	public override void ShowMenu()
	{		
		isActive = true;
		ObjectivesMenuTweener.Toggle();
		isOpen = true;
		ObjectivesMenuTweener.Play(isOpen);
		NGUITools.SetActive(gameObject, true);
		
		foreach(UITweener btn in AllMenuButtons){
			btn.gameObject.SetActiveRecursively(false);
		}
		
		SetAllValues();
		DataManager.Instance.Play_MenuOpenSound();
	}
	
	void SetScrollerPosition()
	{
		objectiveParent.repositionNow = true;
		scrollMenu.ResetPosition();
		scrollMenu.SetValue(1);		
	}
	
	public override void HideMenu()
	{
		isActive = false;
		ObjectivesMenuTweener.ResetToBeginning();
		foreach(UITweener btn in AllMenuButtons)
			btn.ResetToBeginning();
		
		NGUITools.SetActive(gameObject, false);
	}
	
	/// <summary>
	/// Row i is refreshed from achievements[i], so the objectives array must be the same length as
	/// when the rows were built.
	/// </summary>
	void SetAllValues()
	{
		Achievement[] achievements = DataManager.Instance.GetObjectivesArray();
		for(int i=0;i<achievements.Length;i++)
		{
			// A secret objective stays hidden until earned; once earned, it is shown like any
			// other.
			if(achievements[i].Name.Contains("SECRET MULTIPLIER") && !achievements[i].Earned)
			{
				AllObjectives[i].gameObject.SetActiveRecursively(false);
				continue;
			}
			
			AllObjectives[i].SetValue(achievements[i].Earned,string.Empty,achievements[i].Description);
		}
		
		scrollMenu.transform.localPosition = new Vector3(0,280,0);
		
		Invoke("SetScrollerPosition",0.1f);//To fix the flickering issue
		
		// Only the key's presence counts. The main menu's DeletePrefs debug button clears all
		// PlayerPrefs, which makes this popup show again.
		if(!PlayerPrefs.HasKey("isMultiplierPopupShown"))
		{
			PlayerPrefs.SetInt("isMultiplierPopupShown", 1);
			MenuManager.Instance.popupRef.ShowPopup(string.Empty,"Complete these objectives to permanently increase your multiplier and score even higher!",null,null,PopUpType.Ok,PopUpSize.Normal,"Yes","No","Ok");
		}
	}
	
	void TweenFinished(){
		if(isOpen){
			foreach(UITweener btn in AllMenuButtons){
				btn.gameObject.SetActiveRecursively(true);
				btn.enabled = true;
				btn.Play(true);
			}
		}
	}
	
	
	/// <summary>
	/// Drawn only while active. "Obj Complete" marks the objective at indexCounter (valid from 0 to
	/// Length-1) and then advances. "Obj Uncomplete" steps back first (valid from 1 to Length) and
	/// unmarks that one. For example, after completing 0, 1 and 2 the counter is 3, and one undo
	/// unmarks 2 and leaves the counter at 2.
	/// </summary>
	public override void DrawDebugGUI()
	{
		if(isActive)
		{
			GUI.Label(new Rect(0,Screen.height/2-50, 110,50), "index Counter : " + indexCounter.ToString());
			
			if(GUI.Button(new Rect(0,Screen.height/2-25,100,50), "Obj Complete" ))
			{
				if(indexCounter<AllObjectives.Length && indexCounter >= 0)
				{
					AchievementManager.Instance.SetAchievement(indexCounter,true);
										
					SetAllValues();
					indexCounter++;	
				} 
				scrollMenu.ResetPosition();
				scrollMenu.SetValue(1);	
			}		
			if(GUI.Button(new Rect(Screen.width-100,Screen.height/2-25,100,50), "Obj Uncomplete" ))
			{
				if(indexCounter<=AllObjectives.Length && indexCounter > 0 )
				{
					indexCounter--;
					AchievementManager.Instance.SetAchievement(indexCounter,false);
										
					SetAllValues();
				}

				scrollMenu.ResetPosition();
				scrollMenu.SetValue(1);	
			}
			
			if(GUI.Button(new Rect(0,Screen.height*0.75f-25,100,50), "ResetObjectives" ))
			{
				AchievementManager.Instance.ResetAllAchievementsToUnEarned();
				SetAllValues();
				// Resetting the counter keeps it in step with the objectives just set back to
				// unearned.
				indexCounter = 0;
				
				scrollMenu.ResetPosition();
				scrollMenu.SetValue(1);
			}
			if(GUI.Button(new Rect(Screen.width-100,Screen.height*0.75f-25,100,50), "SkipObjective" ))
			{
				// Skips ahead without marking anything, up to Length.
				if(indexCounter<AllObjectives.Length && indexCounter >= 0)
				{
					indexCounter++;
				}
			}	
		}
	}
	
	void BackBtnClicked()
	{
		if(MenuManager.Instance != null)
		{
			DebugInfo="BackBtnClicked";
			MenuManager.Instance.ShowPreviousMenu();
			DataManager.Instance.Play_ButtonClickSound();
		}
		
		// Logged even when no MenuManager exists, unlike the navigation and sound above.
		PluginsManager.Flurry_LogEvent("Multipliers_Back");
		Debug.Log("Flurry: Apsalar:Multipliers_Back");
	}
}
