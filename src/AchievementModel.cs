/*
 * Serializable per-achievement settings: key, tier thresholds, tier points and tier report ids.
 */
using UnityEngine;
using System;

[Serializable]
public class AchievementModel
{
	public AchievementEnum key;
	public int[] targets;
	public int[] points;
    public string[] ids = new string[]{string.Empty, string.Empty, string.Empty};
}
