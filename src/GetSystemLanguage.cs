/*
 * On first launch, picks a default language from the device setting and saves it in PlayerPrefs,
 * so later launches keep the stored choice.
 */
using UnityEngine;

public class GetSystemLanguage : MonoBehaviour
{
	void Awake () {
        if (!PlayerPrefs.HasKey("Language"))
        {
            Debug.Log(string.Format("SystemLanguage: {0}", Application.systemLanguage));
            // Any system language other than these two leaves the key unset.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                    PlayerPrefs.SetString("Language", "Chinese - Simplified");
                    break;
                case SystemLanguage.English:
                    PlayerPrefs.SetString("Language", "English");
                    break;
            }
        }
	}
}
