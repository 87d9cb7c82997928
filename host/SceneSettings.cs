using System.Collections.Generic;
using Lanbenex;
using UnityEngine;
using static Build;

// The settings screen's volume controls (a slider and an on/off toggle each for music and sound) and its toggles showing the saved state.
public static partial class GameScene
{
    static void Settings(SettingsUIState s, Dictionary<string, GameObject> b)
    {
        foreach (var sound in new[] { false, true })
        {
            var name = sound ? "Sound" : "Music";
            Control<UISlider>(s.gameObject, name + "Volume").gameObject.Add<UIVolume>("isSound", sound);
            var toggle = Control<UIToggle>(s.gameObject, name + "Toggle").gameObject;
            toggle.Add<UIVolume>("isSound", sound);
            toggle.AddComponent<UIVolumeToggle>();
        }
        Preset(b["OnTutorialChanged"], DataManager.Instance.isTutorialOn);
        Preset(b["OnFriendsMarkerChanged"], DataManager.Instance.isFriendMarkerOn);
    }

    // Sets a toggle as the scene saved it, before its handler listens.
    static void Preset(GameObject go, bool on)
    {
        var toggle = go.GetComponent<UIToggle>();
        var handlers = new List<EventDelegate>(toggle.onChange);
        toggle.onChange.Clear();
        toggle.value = on;
        toggle.onChange.AddRange(handlers);
    }
}
