/*
 * Binds an optional UISlider to the music or sound volume stored in DataManager, chosen by
 * isSound, and offers an on/off view of the same value through Toggle.
 */
using UnityEngine;

public class UIVolume : MonoBehaviour
{
    static float mGlobalVolume = 1;
    static bool mLoaded = false;

    public static float MusicVolume { get { return DataManager.Instance.MusicValue; } set { DataManager.Instance.MusicValue = value; } }
    public static float SoundVolume { get { return DataManager.Instance.SoundValue; } set { DataManager.Instance.SoundValue = value; } }
    
    public bool isSound;

    private float volume
    {
        get
        {
            return isSound ? SoundVolume : MusicVolume;
        }
        set
        {
            if (isSound) SoundVolume = value; else MusicVolume = value;
        }
    }

    public bool Toggle
    {
        get
        {
            // Any volume above zero counts as on. Setting Toggle writes full volume 1 or silence
            // 0, so an earlier slider level is not restored.
            return volume > 0;
        }
        set
        {
            volume = value ? 1 : 0;
        }
    }

    UISlider mSlider;

    void Awake()
    {
        mSlider = GetComponent<UISlider>();
        if (mSlider)
        {
            // This is set before subscribing, so loading the initial value does not go through
            // OnChange.
            mSlider.value = volume;
            EventDelegate.Add(mSlider.onChange, OnChange);
        }
    }

    void OnChange()
    {
        if (mSlider)
        {
            volume = UISlider.current.value;
        }
    }
}
