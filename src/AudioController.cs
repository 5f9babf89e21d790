/*
 * Holds the game's music and sound-effect volumes and plays soundtrack clips. Start caches the
 * object's AudioSource, applies the default music volume to it and starts track 0. The volume
 * properties write through to audio sources, and other scripts read soundEffects clips and
 * EffectsVolume to play one-shot sounds.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public float defaultMusicVolume = 0.75f;
	public float defaultEffectsVolume = 0.75f;

	public float effectsVolumeModifier = 0.75f;

	public AudioSource[] _componentAudioSourceSoundtrack;
	public AudioSource[] soundEffects;

	private AudioSource _componentAudioSource;
	private float _musicVolume;
	private float _effectsVolume;

	/// <summary>
	/// The setter writes to the source cached in Start, so it can only be used after Start has run.
	/// </summary>
	public float MusicVolume {
        get {
            return _musicVolume;
        }
        set {
            _musicVolume = value;
			_componentAudioSource.volume = _musicVolume;
        }
    }
	
	public float EffectsVolume {
        get {
            return _effectsVolume;
        }
        set {
            _effectsVolume = value;
			// Only entries 4, 5 and 7 are updated, so soundEffects needs at least eight entries.
			soundEffects[4].volume = _effectsVolume;
			soundEffects[5].volume = _effectsVolume;
			soundEffects[7].volume = _effectsVolume;
        }
    }

	void Start () {
		_componentAudioSource = GetComponent<AudioSource>();
		InitializeAudio();
		PlayTrack(0);
	}

	void Update () {
	
	}

	private void InitializeAudio() {
		_musicVolume = defaultMusicVolume;
		_effectsVolume = defaultEffectsVolume;
		_componentAudioSource.volume = _musicVolume;
	}
	
	public void PlayTrack(int track) {
		audio.clip = _componentAudioSourceSoundtrack[track].clip;
		audio.Play();
	}
}
