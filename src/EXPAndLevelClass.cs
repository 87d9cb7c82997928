/*
 * Keeps total experience in PlayerPrefs under totalEXP, saving on each change, and derives the
 * level from it on a square-root curve.
 */
using UnityEngine;

public class EXPAndLevelClass {
	
	private float exp;

	/// <summary>
	/// Whole level before the latest EXP change, so LevelRate passes 1 after a level-up: going from
	/// level 1 to exp 997.5 gives 2.9 - 1 = 1.9.
	/// </summary>
	private float lastlevel;
	
	public EXPAndLevelClass()
	{
		exp = PlayerPrefs.GetFloat("totalEXP", 0f);
		lastlevel = this.Level;
	}
	
	public float EXP {
		get { return exp; }
		set {
			lastlevel = Level;
			exp = value;
			Debug.Log(string.Format("Total EXP: {0}", exp));
			PlayerPrefs.SetFloat("totalEXP", exp);
			PlayerPrefs.Save();
		}
	}
	
	// float level formula
	private float floatlevel {
		// exp 247.5 gives sqrt(1) + 0.9 = 1.9, which is level 1; exp 2247.5 gives sqrt(9) + 0.9 =
		// 3.9, which is level 3.
		get { return (Mathf.Sqrt((exp + 2.5f)/250f) + 0.9f); }
	}
	
	//current leve
	public int Level {
		get { return Mathf.FloorToInt(floatlevel); }
	}
	
	//how close is to the next leve
	public float LevelRate {
		get {
			return (floatlevel-lastlevel);
		}
	}
}
