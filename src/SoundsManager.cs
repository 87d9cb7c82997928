/*
 * Every sound id gets its own AudioSource, added to this object the first time that id is played
 * and reused after that. Awake adds the music source before Start reads the saved volumes and
 * starts the music. The volume setters push new values onto the sources that already exist.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds: one channel per sound id (so loops can be stopped by id), and the
/// background music, which it starts itself.
/// </summary>
public class SoundsManager : MonoBehaviour
{
	/// <summary>
	/// Each value is the index of its clip in Sounds, so the array must keep this order. For
	/// example, PlayerJump is value 11, so it plays Sounds[11].
	/// </summary>
	public enum LevelSoundsEnum
	{
		ButtonClickSound,
		MenuOpeningSound,
		PlayButtonSound,
		GameOver,
		CountDown,
		MileMarker,
		ResurrectionUsed,
		ActiveWingsSound,
		GetMegaStar,
		FireSpeedLoop,
		ShadowLoop,
		PlayerJump,
		PlayerFalling,
		ThrowShuriken,
		WallRunningLanding,
		WallSlide,
		WallFootSteps
	}

	private static SoundsManager _instance = null;
	public static SoundsManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(SoundsManager)) as SoundsManager;
			return _instance;
		}
	}

	/// <summary>
	/// Clips indexed by LevelSoundsEnum.
	/// </summary>
	public AudioClip[] Sounds;
	public AudioClip BackgroundMusic;

	private AudioSource bgSource;
	private Dictionary<LevelSoundsEnum, AudioSource> channels = new Dictionary<LevelSoundsEnum, AudioSource>();
	private float _musicVolume = 0.5f;
	private float _soundEffectsVolume = 1f;

	public float musicVolume {
		get { return _musicVolume; }
		set {
			_musicVolume = value;
			if (bgSource)
				bgSource.volume = value;
		}
	}

	/// <summary>
	/// Only channels created so far are changed here. A channel made later takes
	/// _soundEffectsVolume when Channel creates it.
	/// </summary>
	public float soundEffectsVolume {
		get { return _soundEffectsVolume; }
		set {
			_soundEffectsVolume = value;
			foreach (AudioSource source in channels.Values)
				source.volume = value;
		}
	}

	/// <summary>
	/// Awake adds bgSource, so the musicVolume setter and Start can use it. If an instance is
	/// already set, it is kept.
	/// </summary>
	void Awake() {
		if (_instance == null)
			_instance = this;
		bgSource = gameObject.AddComponent<AudioSource>();
	}

	void Start() {
		musicVolume = PlayerPrefs.GetFloat("musicVolumn", 0.5f);
		soundEffectsVolume = PlayerPrefs.GetFloat("soundVolumn", 1f);
		bgSource.clip = BackgroundMusic;
		bgSource.loop = true;
		bgSource.Play();
	}

	private AudioSource Channel(LevelSoundsEnum id) {
		AudioSource source;
		if (!channels.TryGetValue(id, out source)) {
			source = gameObject.AddComponent<AudioSource>();
			// An id past the end of Sounds gets a null clip and plays nothing. The clip is fixed
			// when the channel is created, so later edits to Sounds don't reach that channel.
			source.clip = Sounds != null && (int)id < Sounds.Length ? Sounds[(int)id] : null;
			source.volume = _soundEffectsVolume;
			channels[id] = source;
		}
		return source;
	}

	public void PlaySoundEffect(LevelSoundsEnum id, bool loop) {
		AudioSource source = Channel(id);
		source.loop = loop;
		// Playing an id that is still sounding restarts its one source instead of overlapping a
		// second copy.
		source.Play();
	}

	public void PlayMenuSoundEffects(LevelSoundsEnum id) {
		PlaySoundEffect(id, false);
	}

	public void PlayFootStepSound(LevelSoundsEnum id) {
		PlaySoundEffect(id, false);
	}

	public void StopSound(LevelSoundsEnum id) {
		AudioSource source;
		if (channels.TryGetValue(id, out source))
			source.Stop();
	}

	public void PauseCurrentBGSound() {
		bgSource.Pause();
	}

	public void ResumeCurrentBGSound() {
		bgSource.Play();
	}
}
