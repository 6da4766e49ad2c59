/*
 * Lazily creates one persistent sound manager. The effects source sits on one object and the
 * looping soundtrack on another, and both survive scene loads. Play skips a clip while another is
 * still playing unless forced. M and S mute or unmute the music and effects.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	static SoundManager _inst;

	private AudioSource source;
	private AudioSource soundtrack;

	public static SoundManager instance { 
		get {
			// The soundtrack clip is taken from '.WorldGen' only when the instance is first
			// created; if no such object exists then, no music starts.
			if( _inst == null ){
				GameObject managerObj = new GameObject(".SoundManager");
				_inst = managerObj.AddComponent<SoundManager>();
				_inst.source = managerObj.AddComponent<AudioSource>();

				GameObject soundtrackObj = new GameObject(".SoundManagerBackground");
				_inst.soundtrack = soundtrackObj.AddComponent<AudioSource>();

				DontDestroyOnLoad( managerObj );
				DontDestroyOnLoad( soundtrackObj );

				GameObject worldGenObj = GameObject.Find(".WorldGen");
				if( worldGenObj ){
					_inst.soundtrack.clip = worldGenObj.GetComponent<WorldGen>().audioSoundtrack;	
					_inst.soundtrack.Play();
					_inst.soundtrack.loop = true;
					_inst.soundtrack.volume = 0.5f;
				}

			}
			return _inst;
		}
	}

	/// <summary>
	/// Calling this does nothing itself except touch instance, which builds the manager if it does
	/// not exist yet.
	/// </summary>
	public void Startup () {}

	public void Play( AudioClip clip, bool force = false ) {
		if( source.isPlaying && force == false ) return;

		source.clip = clip;
		source.Play();
	}

	void Start () {
	
	}

	void Update () {
		
		if (Input.GetKeyDown (KeyCode.M)) {
			// Music toggles between silent and half volume; effects toggle between silent and full
			// volume.
			if( _inst.soundtrack.volume == 0 ){
				_inst.soundtrack.volume = 0.5f;
			} else _inst.soundtrack.volume = 0;
		}
		if (Input.GetKeyDown (KeyCode.S)) {
			if( _inst.source.volume == 0 ){
				_inst.source.volume = 1;
			} else _inst.source.volume = 0;
		}
	}
}
