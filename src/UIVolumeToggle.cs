/*
 * Presents a UIVolume as an on/off UIToggle. The toggle starts from the stored volume, and each
 * change plays the click sound and writes full or zero volume.
 */
using UnityEngine;

[RequireComponent(typeof(UIVolume))]
public class UIVolumeToggle : MonoBehaviour
{
    UIVolume mVolume;
    UIToggle mToggle;

    void Awake()
    {
        mVolume = GetComponent<UIVolume>();
        mToggle = GetComponent<UIToggle>();

        mToggle.value = mVolume.Toggle;
        
        EventDelegate.Add(mToggle.onChange, OnChange);
    }

    void OnChange()
    {
        DataManager.Instance.Play_ButtonClickSound();
        mVolume.Toggle = UIToggle.current.value;
    }
}
