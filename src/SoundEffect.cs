/*
 * Both volumes are kept in static fields, so a value set before any instance wakes is stored and
 * applied when Awake runs. Once an instance has woken, each volume setter pushes the value
 * straight onto its sources. The Play methods for single sounds do nothing while no instance has
 * woken.
 */
using UnityEngine;

/// <summary>
/// The game's sounds: an AudioSource each on this object. MusicVolume and SoundVolume set their
/// volumes; each Play call sets the pitch and plays.
/// </summary>
public class SoundEffect : MonoBehaviour {
	/// <summary>
	/// The last SoundEffect to wake; every static member reaches the AudioSources through it.
	/// </summary>
	private static SoundEffect thisobj;
	private static float musicVolume = 1f;
	private static float soundVolume = 1f;

	public AudioSource music;
	public AudioSource move;
	public AudioSource menuConfirm;
	public AudioSource menuBack;
	public AudioSource highlight;
	public AudioSource powerUp;
	public AudioSource powerDown;
	public AudioSource powerFind;
	public AudioSource mismatch;

	public static float MusicVolume {
		get { return musicVolume; }
		set {
			musicVolume = value;
			if (thisobj != null) thisobj.music.volume = value;
		}
	}

	public static float SoundVolume {
		get { return soundVolume; }
		set {
			soundVolume = value;
			if (thisobj != null) thisobj.ApplySoundVolume();
		}
	}

	void Awake() {
		thisobj = this;
		// Applies volumes that were set while no instance existed.
		music.volume = musicVolume;
		ApplySoundVolume();
	}

	void ApplySoundVolume() {
		// The music source is left out, so the sound volume never changes the music.
		foreach (AudioSource source in new AudioSource[] { move, menuConfirm, menuBack, highlight, powerUp, powerDown, powerFind, mismatch }) {
			source.volume = soundVolume;
		}
	}

	/// <summary>
	/// Starts the music of the current sound theme.
	/// </summary>
	public static void PlayMusic(AudioClip clip) {
		thisobj.music.clip = clip;
		thisobj.music.loop = true;
		thisobj.music.Play();
	}

	static void Play(AudioSource source, float pitch) {
		source.pitch = pitch;
		// AudioSource.Play restarts the source, so a second call on the same source cuts off the
		// sound still playing from it.
		source.Play();
	}

	public static void PlayMove(float pitch) { if (thisobj != null) Play(thisobj.move, pitch); }
	public static void PlayMenuConfirm(float pitch) { if (thisobj != null) Play(thisobj.menuConfirm, pitch); }
	public static void PlayMenuBack(float pitch) { if (thisobj != null) Play(thisobj.menuBack, pitch); }
	public static void PlayHighlight(float pitch) { if (thisobj != null) Play(thisobj.highlight, pitch); }
	public static void PlayPowerUp(float pitch) { if (thisobj != null) Play(thisobj.powerUp, pitch); }
	public static void PlayPowerDown(float pitch) { if (thisobj != null) Play(thisobj.powerDown, pitch); }
	public static void PlayPowerFind(float pitch) { if (thisobj != null) Play(thisobj.powerFind, pitch); }
	public static void PlayMismatch(float pitch) { if (thisobj != null) Play(thisobj.mismatch, pitch); }
}
