/*
 * Lists the objectives just completed. InitializeMenu instantiates one prefab row for each entry
 * in DataManager's objectives array, parents it under the grid and ties its drag to the scroll
 * view. Each ShowMenu fills the first rows with the recent achievements and hides the rest. It
 * also shows the next objective and the current multiplier, then resets the scroll a moment later.
 * NextBtnClicked returns to the previous menu.
 */
using UnityEngine;

public class ObjectivesCompletedMenuScript : Menu 
{
	private UITweener ObjectivesCompletedMenuTweener;
	private bool isOpen;
	public UITweener[] AllMenuButtons;
	private Vector3 defaultPosition;
	
	/// <summary>
	/// Replaced in InitializeMenu by the rows built there; index i is row i.
	/// </summary>
	public ConditionBasedObjectEnablerScript[] AllObjectives;
	public UIScrollView scrollMenu;
	
	public UIGrid objScrollGrid;
	public Vector3 scrollDefaultPos;
	
	public ValueEditScript nextObjectiveTitle;
	public ValueEditScript nextObjectiveDetail;
	public ValueEditScript multipler;
	
	public GameObject objectivePrefab;
	public UIGrid objectiveParent;
	
	ConditionBasedObjectEnablerScript tempObjective;
	GameObject tempGameObject;
	UIDragScrollView tempPanel;
	
	string DebugInfo = " ";
	static int indexCounter;
	protected override void InitializeMenu()
	{
		ID = "ObjectivesCompletedMenu";
		if(MenuManager.Instance != null)
			MenuManager.Instance.AddMenu(ID,this);
		
		Achievement[] achievements = DataManager.Instance.GetObjectivesArray();
		AllObjectives = new ConditionBasedObjectEnablerScript[achievements.Length];
		
		for(int i=0;i<achievements.Length;i++)
		{
			// Zero-padding single digits keeps alphabetical order equal to index order for indexes
			// 0 to 99, e.g. Objective07 comes before Objective10.
			tempGameObject = Instantiate(objectivePrefab,Vector3.zero, Quaternion.identity) as GameObject;
			tempObjective = tempGameObject.GetComponent<ConditionBasedObjectEnablerScript>();
			tempPanel = tempGameObject.GetComponent<UIDragScrollView>();
			if(i < 10)
				tempObjective.gameObject.name = "Objective0" + i;
			else
				tempObjective.gameObject.name = "Objective" + i;
			tempObjective.transform.parent = objectiveParent.gameObject.transform;
			tempPanel.scrollView = scrollMenu;
			tempObjective.transform.localScale = Vector3.one;
			// Keeps the row's x and y and sets z to -1.
			tempObjective.transform.localPosition = new Vector3(tempObjective.transform.localPosition.x,tempObjective.transform.localPosition.y,-1);
			tempObjective.index = i;
			AllObjectives[i] = tempObjective;
		}
		objectiveParent.repositionNow = true;
		
		scrollMenu.transform.localPosition = new Vector3(0,125,0);
		scrollMenu.ResetPosition();
		scrollMenu.SetValue(1);
		
		// Rows are built while the menu is still active, then the whole menu is hidden until
		// ShowMenu.
		NGUITools.SetActive(gameObject, false);
		
		ObjectivesCompletedMenuTweener = gameObject.GetComponent<UITweener>();
		defaultPosition = gameObject.transform.position;
	}

	public override void ShowMenu()
	{		
		isActive = true;
		ObjectivesCompletedMenuTweener.Toggle();
		isOpen = true;
		ObjectivesCompletedMenuTweener.Play(isOpen);
		NGUITools.SetActive(gameObject, true);
		
		foreach(UITweener btn in AllMenuButtons){
			btn.gameObject.SetActiveRecursively(false);
		}
		
		SetAllValues();
		DataManager.Instance.Play_MenuOpenSound();
	}
	
	public override void HideMenu()
	{
		isActive = false;
		ObjectivesCompletedMenuTweener.ResetToBeginning();
		foreach(UITweener btn in AllMenuButtons)
			btn.ResetToBeginning();
		
		NGUITools.SetActive(gameObject, false);
	}
	
	void SetAllValues()
	{
		// There must be no more recent achievements than the rows built at init, since row i is
		// indexed directly.
		Achievement[] achievements = DataManager.Instance.GetRecentAchievments();
		for(int i=0;i<achievements.Length;i++)
		{
			AllObjectives[i].SetValue(true,string.Empty,achievements[i].Description);
		}
		// Rows past the recent count are hidden, so only freshly completed objectives stay listed.
		for(int i=achievements.Length;i<AllObjectives.Length;i++)
		{
			AllObjectives[i].gameObject.SetActiveRecursively(false);
		}
		
		// The next achievement is dereferenced without a check, so DataManager must always return
		// one here.
		Achievement nextObj = DataManager.Instance.GetNextAchievement();
		nextObjectiveDetail.SetValue(nextObj.Description);
		nextObjectiveTitle.SetValue(string.Empty);
		multipler.SetValue(DataManager.Instance.GetMultiplier().ToString());
		
		scrollMenu.transform.localPosition = new Vector3(0,125,0);
		
		// Invoke looks the method up by name, so renaming SetScrollerPosition makes this call do
		// nothing.
		Invoke("SetScrollerPosition",0.1f);//To fix the flickering issue		
	}
	
	void SetScrollerPosition()
	{
		objectiveParent.repositionNow = true;
		scrollMenu.ResetPosition();
		scrollMenu.SetValue(1);	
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
	
	
	public override void DrawDebugGUI()
	{
		if(isActive)
		{
		}
	}
	
	/// <summary>
	/// Unlike the other menus, this goes back before the click sound plays.
	/// </summary>
	void NextBtnClicked()
	{
		if(MenuManager.Instance != null)
		{
			DebugInfo="BackBtnClicked";
			MenuManager.Instance.ShowPreviousMenu();
			DataManager.Instance.Play_ButtonClickSound();
		}
	}
}
