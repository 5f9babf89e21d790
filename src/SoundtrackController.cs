/*
 * Plays music clips from an array on this object's audio source, setting the default volume at
 * start and starting track 1 when isSoundtrack is set.
 */
using UnityEngine;

public class SoundtrackController : MonoBehaviour {
	public bool isSoundtrack = true;
	public float defaultMusicVolume = 0.5f;
	public AudioClip[] clip;
	private AudioSource _componentAudioSource;
	/// <summary>
	/// Valid only after Start has fetched the AudioSource.
	/// </summary>
	public float MusicVolume {
		get {
			return _componentAudioSource.volume;
		}
		
		set {
			_componentAudioSource.volume = value;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		_componentAudioSource = GetComponent<AudioSource>();
		InitializeAudio();
		if(isSoundtrack){
			PlayTrack(1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void InitializeAudio(){
		_componentAudioSource.volume = defaultMusicVolume;
	}
	
	public void PlayTrack(int track){
		audio.clip = clip[track];
		audio.Play ();
	}
}
