// Stand-in for the AdMob banner plugin: the banner only keeps whether it is shown.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
    public static AdMobManager instance { get; private set; }
    public bool visible { get; private set; }

    void Awake() { instance = this; }
    public void show() { visible = true; }
    public void hide() { visible = false; }
}
