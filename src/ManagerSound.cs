/*
 * Holds one shared sound player: Awake claims the static instance only if none is set yet and
 * reads the saved effects setting, Start begins the looping music if it was saved as enabled, and
 * other scripts call playSound with one of the id constants, which indexes sfxSources.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the sound effects, one AudioSource per id, and the looping background music.
/// </summary>
public class ManagerSound : MonoBehaviour {
	public static ManagerSound instance;
	public static bool isGameSFXEnable;

	// Ids are indexes into sfxSources.
	public const int button_click = 0;
	public const int camera_click = 1;
	public const int firework_gift = 2;
	public const int shooter_shrink = 3;

	public AudioSource[] sfxSources;
	public AudioSource bgMusic;
	public AudioMixerSnapshot snapshotGameStart;
	public AudioMixerSnapshot snapshotGameOver;

	void Awake () {
		if (!instance) instance = this;
		isGameSFXEnable = DataPreferance.isSFXEnable ();
	}

	void Start () {
		if (DataPreferance.isBGMusicEnable ()) playStopBgMusic (true);
	}

	public void playSound (int soundId) {
		// Effects are muted only through this static flag, which is read from preferences in
		// Awake; stopSound ignores it.
		if (!isGameSFXEnable) return;
		sfxSources[soundId].Play ();
	}

	public void stopSound (int soundId) {
		sfxSources[soundId].Stop ();
	}

	public void playStopBgMusic (bool isPlay) {
		if (isPlay) {
			bgMusic.loop = true;
			if (!bgMusic.isPlaying) bgMusic.Play ();
		} else {
			bgMusic.Stop ();
		}
	}

	public void SnapshotGameStart (float seconds) {
		snapshotGameStart.TransitionTo (seconds);
	}

	public void SnapshotGameOver (float seconds) {
		snapshotGameOver.TransitionTo (seconds);
	}
}
