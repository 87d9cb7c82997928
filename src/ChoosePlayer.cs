/*
 * Shows one character model at a time from AllCharacter in a preview, cycling through them with
 * wrap-around and animating the visible one. Until an index is set here, the choice comes from
 * DataManager's saved character. The setter hides the old model, shows the new one and restarts
 * the animation timer. A timer made in Awake plays the "show" clip once, and Update falls back to
 * a looping "run" clip whenever nothing is playing. ShowCharacter and HideCharacter switch the
 * preview camera and start or stop that timer together.
 */
using UnityEngine;

public class ChoosePlayer : MonoBehaviour
{
    static ChoosePlayer _instance = null;
    static public ChoosePlayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ChoosePlayer)) as ChoosePlayer;
            }
            return _instance;
        }
    }

    public Camera CharacterCamera;
    public GameObject[] AllCharacter;

    /// <summary>
    /// -1 means no choice has been made here yet, so the getter reads
    /// DataManager.Instance.currentCharacter instead.
    /// </summary>
    int _CurrentIndex = -1;
    public int CurrentIndex 
    { 
        get 
        { 
            return (int)(_CurrentIndex == -1 ? DataManager.Instance.currentCharacter : (PlayerCharacters)_CurrentIndex); 
        } 
        set 
        {
            // Out-of-range values wrap: with four characters, -1 becomes 3 and 4 becomes 0, so
            // ShowLastCharacter and ShowNextCharacter cycle without end.
            if (value < 0)
                value = AllCharacter.Length - 1;
            if (value > AllCharacter.Length - 1)
                value = 0;

            // This must run before _CurrentIndex changes, because character resolves through the
            // index and would otherwise hide the new model.
            character.SetActive(false);
            _CurrentIndex = value;
            character.SetActive(true);
            animationICT.Restart();
        } 
    }

    private GameObject character
    {
        get { return AllCharacter[CurrentIndex]; }
    }


	void Awake () 
    {
	    foreach (var item in AllCharacter)
	    {
	        item.SetActive(false);
	    }
	    character.SetActive(true);
        // The timer is built with ICTType.Loop and plays "show" once after 3 seconds.
        // ShowCharacter starts it and each character switch restarts it.
        animationICT = InitCoroutine.Timer(3.0f, delegate()
            {
                character.animation.wrapMode = WrapMode.Once;
                if (character.animation.GetClip("show"))
                {
                    character.animation["show"].speed = 1f;
                    character.animation.Play("show");
                }
                else
                    Debug.LogError("No animation named [show].");
            }, ICTType.Loop, true);
	}

	void Update ()
	{
        // Once the one-shot "show" clip ends, the model switches to a looping "run".
        if (!character.animation.isPlaying)
        {
            character.animation.wrapMode = WrapMode.Loop;
            if (character.animation.GetClip("run"))
                character.animation.Play("run");
            else
                Debug.LogError("No animation named [run].");
        }
	}
    
    private ICT animationICT;
    public void ShowCharacter()
	{
        if (!CharacterCamera.enabled)
        {
            animationICT.Start();
            CharacterCamera.enabled = true;
        }
	}

    public void HideCharacter()
    {
        if (CharacterCamera.enabled)
        {
            CharacterCamera.enabled = false;
            animationICT.Stop();
        }
    }

    public void ShowNextCharacter()
    {
        CurrentIndex++;
    }

    public void ShowLastCharacter()
    {
        CurrentIndex--;
    }
}
