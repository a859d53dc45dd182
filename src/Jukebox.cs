/*
 * Plays one piece of music at a time through the attached AudioSource, using a single static
 * instance. The static calls only queue a change through nextClip, fadeTimer, stop and
 * playlistMode; Update fades the volume down as fadeTimer runs, then swaps the clip. The excited
 * intro chains into the looping excited track. Playlist mode steps through all six clips in order,
 * timing each one by its length.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Jukebox : MonoBehaviour {
	
	public AudioClip bored;
	public AudioClip elated;
	public AudioClip excited_intro;
	public AudioClip excited;
	public AudioClip nervous;
	public AudioClip sad;

	public static Jukebox singleton;
	public AudioClip nextClip;
	public MELLARIATimer fadeTimer;
	private float maxVolume;
	public bool stop;
	protected AudioClip[] playlist;
	private bool playlistMode;
	private int playlistIndex;
	private MELLARIATimer playlistTimer;

	public Music currentMusic;

	public void Awake(){
		singleton = this;
		nextClip = null;
		maxVolume = audio.volume;
		// PlayMusic indexes this array by (int)Music, so Music values must follow this order.
		playlist = new AudioClip[6]{excited_intro, excited, nervous, elated, bored, sad};
	}

	void Update () {
		// A pending clip or a stop request means a change is in progress; otherwise only playlist
		// advancing is checked.
		if (nextClip != null || stop) {
			// The switch from the intro to excited waits for the intro to end, then loops excited
			// with no fade.
			if ((audio.clip != null && nextClip != null && audio.clip.Equals(excited_intro) && nextClip.Equals(excited))) {
				if (!audio.isPlaying) {
					audio.clip = nextClip;
					audio.loop = true;
					audio.Play();
					nextClip = null;
				}
			}
			else {
				// Fades out: with PercentDone at 0.25, the volume is 75% of the level read in
				// Awake.
				audio.volume = maxVolume * (1 - fadeTimer.PercentDone());
				if (fadeTimer.IsDone()) {
					audio.clip = nextClip;
					audio.volume = maxVolume;

					// Playlist clips play once, and a timer set to the clip's length marks when to
					// advance.
					if (playlistMode) {
						audio.loop = false;
						playlistTimer = new MELLARIATimer(audio.clip.length);
						nextClip = null;
					}
					else if (audio.clip != null && audio.clip.Equals(excited_intro)) {
						audio.loop = false;
						nextClip = excited;
					}
					else if (stop) {
						audio.clip = null;
						audio.loop = false;
						nextClip = null;
					}
					else {
						audio.loop = true;
						nextClip = null;
					}

					audio.Play();
				}
			}
		}
		else if (playlistMode && playlistTimer != null && playlistTimer.IsDone()) {
			// Wraps around, so index 5 goes back to 0.
			playlistIndex = (playlistIndex + 1) % playlist.Length;
			audio.clip = playlist [playlistIndex];
			playlistTimer = new MELLARIATimer(audio.clip.length);
			audio.Play();
		}
	}

	public static void PlayMusic(Music music, float fadeOutTime) {
		if (music == Music.Silence) {
			StopMusic (fadeOutTime);
		}
		else if (music != singleton.currentMusic) {
			singleton.currentMusic = music;
			singleton.nextClip = singleton.playlist [(int)music];
			singleton.fadeTimer = new MELLARIATimer (fadeOutTime);
			singleton.playlistMode = false;
			singleton.stop = false;
		}
	}

	public static void PlayBoredMusic(float fadeOutTime){
		singleton.nextClip = singleton.bored;
		singleton.currentMusic = Music.Bored;
		singleton.fadeTimer = new MELLARIATimer(fadeOutTime);
		singleton.playlistMode = false;
		singleton.stop = false;
	}

	public static void PlayElatedMusic(float fadeOutTime){
		singleton.nextClip = singleton.elated;
		singleton.currentMusic = Music.Elated;
		singleton.fadeTimer = new MELLARIATimer(fadeOutTime);
		singleton.playlistMode = false;
		singleton.stop = false;
	}

	public static void PlayExcitedMusic(float fadeOutTime){
		singleton.nextClip = singleton.excited_intro;
		singleton.currentMusic = Music.ExcitedIntro;
		singleton.fadeTimer = new MELLARIATimer(fadeOutTime);
		singleton.playlistMode = false;
		singleton.stop = false;
	}

	public static void PlayNervousMusic(float fadeOutTime){
		singleton.nextClip = singleton.nervous;
		singleton.currentMusic = Music.Nervous;
		singleton.fadeTimer = new MELLARIATimer(fadeOutTime);
		singleton.playlistMode = false;
		singleton.stop = false;
	}

	public static void PlaySadMusic(float fadeOutTime){
		singleton.nextClip = singleton.sad;
		singleton.currentMusic = Music.Sad;
		singleton.fadeTimer = new MELLARIATimer(fadeOutTime);
		singleton.playlistMode = false;
		singleton.stop = false;
	}

	public static void StopMusic(float fadeOutTime){
		singleton.stop = true;
		singleton.nextClip = null;
		singleton.currentMusic = Music.Silence;
		singleton.fadeTimer = new MELLARIATimer(fadeOutTime);
		singleton.playlistMode = false;
	}

	public static void EnterPlaylistMode(float fadeOutTime){
		singleton.playlistMode = true;
		singleton.playlistIndex = 0;
		// Marking Silence lets a later PlayMusic call for any track take over from the playlist.
		singleton.currentMusic = Music.Silence;
		singleton.nextClip = singleton.playlist [singleton.playlistIndex];
		print(singleton.nextClip);
		singleton.fadeTimer = new MELLARIATimer(fadeOutTime);
		singleton.stop = false;
	}

	public static float TotalMusicLength(){
		float length = 0;
		foreach(AudioClip track in singleton.playlist){
			// Sums the lengths of all six clips.
			length += track.length;
		}
		return length;
	}
	

}
