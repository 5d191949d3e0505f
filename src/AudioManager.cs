using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns a pool of SFX sources, a music pool whose first entry alone plays tracks, and a voice
/// source taken from this object.
/// </summary>
public class AudioManager : MonoBehaviour
{
	// Indexes into Sounds; the callers that pass plain numbers use 0, 2, 3, 7, 8 and 10 to 13.
	public enum AudioSFX { Spin1 = 1, Spin2 = 4, Spin3 = 5, AnimBigWin = 6, AnimHugeWin = 9, AnimFreeSpins = 14, LevelUp = 15, SFX_STOP = 16 }

	public AudioClip[] Sounds;
	public AudioClip[] Music;
	public int NumSFXSources = 16;
	public int NumMusicSources = 2;

	public float RampDownTime = 0.5f;
	public float RampUpTime = 0.25f;

	private List<AudioSource> SFXSources;
	private List<AudioSource> MusicSources;
	private AudioSource VoiceSource;

	static AudioManager _instance;
	public int CurrentMusicIndex;
	private bool IsRampingDown;
	public bool DoRamping;

	// Use this for initialization
	void Awake ()
	{
		// Must be fetched before the pool sources are added, or it would return one of the pooled
		// sources instead.
		VoiceSource = GetComponent<AudioSource> ();
		SFXSources = new List<AudioSource> ();

		for (int i = 0; i < NumSFXSources; i++) {
			AudioSource thisSource = gameObject.AddComponent<AudioSource> ();
			SFXSources.Add (thisSource);
		}

		MusicSources = new List<AudioSource> ();

		for (int i = 0; i < NumMusicSources; i++) {
			AudioSource thisSource = gameObject.AddComponent<AudioSource> ();
			MusicSources.Add (thisSource);
		}

		// The last instance to wake becomes the shared one.
		_instance = this;
	}

	public static AudioManager Instance {
		get { return _instance; }
	}

	public void PlaySFXOneShot(int soundIndex) {

		if ( GlobalVars.Instance.GameData.SFXMute ) {
			return;
		}

		// Uses the first idle source and stops there; if all sixteen are busy the sound is
		// dropped.
		for ( int i = 0; i < SFXSources.Count; i++ ) {
			if ( !SFXSources[i].isPlaying ) {
				// An out-of-range index still ends the search without playing anything.
				if ( soundIndex >= 0 && soundIndex < Sounds.Length ) {
					SFXSources[i].PlayOneShot(Sounds[soundIndex]);
				}
				break;
			}
		}
	}

	public void PlaySFXOneShot(AudioSFX sound) {
		PlaySFXOneShot((int)sound);
	}

	public void PlayMusic(int musicIndex, bool loop) {

		// Stops before the mute check, so muting still silences the current track.
		StopMusic();
		
		if ( GlobalVars.Instance.GameData.MusicMute ) {
			return;
		}

		if ( musicIndex >= 0 && musicIndex < Music.Length ) {

			CurrentMusicIndex = musicIndex;
			MusicSources[0].clip = Music[musicIndex];
			MusicSources[0].loop = loop;
			// A new track plays at full volume, even after a pause faded the last one out.
			MusicSources[0].volume = 1.0f;
			MusicSources[0].Play();
		}
	}

	public void StopMusic() {

		for ( int i = 0; i < MusicSources.Count; i++ ) {
			if ( MusicSources[i].isPlaying ) {
				MusicSources[i].Stop();
			}
		}
	}

	public bool IsMusicPlaying(int musicIndex) {

		// Throws for an index outside Music, unlike PlayMusic which checks it.
		if ( MusicSources[0].isPlaying && MusicSources[0].clip == Music[musicIndex]) {
			return true;
		}

		return false;
	}

	public void PlayVoiceOver(AudioClip voiceOver) {
		if ( voiceOver != null ) {
			VoiceSource.PlayOneShot(voiceOver);
		}
	}

	public AudioSource GetMusicSource(int source) {
		if ( source >= 0 && source < MusicSources.Count ) {
			return MusicSources[source];
		}

		return null;
	}

	public void PlayMachineUnlock(int id) {
	}

	public void PlayButtonPress() {
		PlaySFXOneShot(7);
	}

	public void PlayButtonFail() {
		PlaySFXOneShot(11);
	}

	public void PlayBetUp() {
		PlaySFXOneShot(12);
	}

	public void PlayBetDown() {
		PlaySFXOneShot(13);
	}

	public void PauseMusic() {

		if ( !DoRamping ) {
			return;
		}

		// Pauses only after the fade finishes, through PauseFinished.
		if ( MusicSources[0].isPlaying ) {
			IsRampingDown = true;
			StartCoroutine(RampVolume(0.0f, RampDownTime, new VolumeRampDone( PauseFinished) ) );
		}
	}

	private void PauseFinished() {

		// A resume started during the fade stops it and clears the flag, so the pause is skipped.
		if ( MusicSources[0].isPlaying && IsRampingDown ) {
			MusicSources[0].Pause();	
		}
		
		IsRampingDown = false;
	}

	public void ResumeMusic() {

		if ( !DoRamping ) {
			return;
		}
		
		if ( GlobalVars.Instance.GameData.MusicMute ) {
			return;
		}

		// A pause still fading out is stopped, so the music keeps playing and fades back up.
		if ( !MusicSources[0].isPlaying || IsRampingDown ) {
			StopAllCoroutines();
			IsRampingDown = false;
			// Playback starts at once, from the faded volume, so the fade up is heard.
			ResumeFinished();
			StartCoroutine(RampVolume(1.0f, RampUpTime, new VolumeRampDone( ResumeFinished) ) );
		}
	}

	private void ResumeFinished() {

		if ( GlobalVars.Instance.GameData.MusicMute ) {
			return;
		}
		
		if ( !MusicSources[0].isPlaying ) {
			MusicSources[0].Play();
		}
	}

 
     private delegate void VolumeRampDone();

     private IEnumerator RampVolume(float targetVolume, float time, VolumeRampDone rampDone) 
     {
 
        float ramp_time = time;
        // Starts from the current volume, so a fade broken off partway continues from where it
        // was.
        float start_volume = MusicSources[0].volume;
 
        // Scale linearly between start_volume and targetVolume over time seconds
        while( ramp_time > 0.0f )
        {
			// With time 0.5 and 0.2 left, the factor is 0.6 of the way to the target.
			MusicSources[0].volume = Mathf.Lerp(start_volume, targetVolume, 1.0f - (ramp_time/time));
			ramp_time -= Time.deltaTime;
			yield return null;
        }

		MusicSources[0].volume = targetVolume;
		rampDone();
     }
}
