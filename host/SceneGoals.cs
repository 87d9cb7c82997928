using Lanbenex;
using UnityEngine;
using static Build;

// The missions screen: the normal list, the daily list, the level and its progress bar; a row's "ok" claims it.
public static partial class GameScene
{
    static void MissionScreen(MissionUIState s)
    {
        var go = s.gameObject;
        Set(s, "missions", MissionList(Obj("Missions", go)));
        MissionList(Obj("Daily", go)).daily = true;
        Text(go, "Level").gameObject.Add<UIMissionStatus>("status", MissionStatus.LevelTag);
        var progress = Obj("LevelProgress", go);
        progress.AddComponent<UISlider>();
        progress.Add<UIMissionStatus>("status", MissionStatus.LevelProgress);
    }

    // As the row's button message would: a click on "ok" sends OnReward to its row.
    static void MissionRow(UIMissionItem item)
    {
        item.ok.AddComponent<BoxCollider>();
        item.ok.Add<ClickMessage>("message", "OnReward");
    }
}

// NGUI's button message as the scene uses it: a click sends the named message up to the object's owners.
public class ClickMessage : MonoBehaviour
{
    public string message;

    void OnClick() { gameObject.SendMessageUpwards(message); }
}
