/*
 * Plays UI effect clips and looping mode music through two AudioSources added to one object that
 * is kept across scene loads. The static methods reach that object through MonoSingleton's
 * instance, which finds an existing AudioManager or creates one on first use. Effects share one
 * source, so a new effect cuts off one still playing.
 */
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
	public AudioClip uiTapClip;
	public AudioClip uiAnimationsClip;
	public AudioClip normalModeMusic;
	public AudioClip nightmareModeMusic;
	public AudioClip ultraNightmareModeMusic;

	private AudioSource effectsSource;
	private AudioSource musicSource;

	void Awake () {
		// Any AudioManager other than the one instance resolves to destroys its whole object, so
		// only one pair of sources exists.
		if (instance != this) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
		effectsSource = gameObject.AddComponent<AudioSource> ();
		musicSource = gameObject.AddComponent<AudioSource> ();
		musicSource.loop = true;
	}

	public static void playUITapSound () {
		playThisAudio (instance.uiTapClip, 1.0f, 1.0f);
	}

	public static void playUIAnimationsSound () {
		playThisAudio (instance.uiAnimationsClip, 1.0f, 1.0f);
	}

	public static void playThisAudio (AudioClip clip, float volume, float pitch) {
		AudioSource source = instance.effectsSource;
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play ();
	}

	public static void startNormalModeSound () {
		instance.playMusic (instance.normalModeMusic);
	}

	public static void startNightmareModeSound () {
		instance.playMusic (instance.nightmareModeMusic);
	}

	public static void startUltraNightmareModeSound () {
		instance.playMusic (instance.ultraNightmareModeMusic);
	}

	void playMusic (AudioClip clip) {
		musicSource.Stop ();
		musicSource.clip = clip;
		musicSource.Play ();
	}
}
