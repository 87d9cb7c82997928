/*
 * Serializable settings for one mission: its key plus per-tier targets and rewards.
 */
using UnityEngine;
using System;

[Serializable]
public class MissionModel
{
    public MissionEnum key;
    public int[] targets;
    public int[] rewards;
}
