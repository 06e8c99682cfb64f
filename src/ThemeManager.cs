using UnityEngine;
using System.Collections;

/// <summary>
/// Applies the chosen card, sound and scene themes. Tropical comes with the game; the other themes
/// are downloaded once and then kept in the cache.
/// </summary>
public class ThemeManager : MonoBehaviour {
	public enum Themes { Tropic, Fantasy, SciFi, Simple }

	private const string THEME_URL = "http://game-site.example/themes/";
	private const int THEME_VERSION = 1;

	public static ThemeManager thisobj;

	public MenuItems menuItems;
	public Material[] cardMaterials;
	public GameObject[] environments;
	public AudioClip[] music;

	private int cardTheme = -1;
	private int soundTheme = -1;
	private int envTheme = -1;
	private Themes missingTheme;

	void Awake() {
		thisobj = this;
	}

	/// <summary>
	/// Applies the stored themes; a stored theme that is no longer in the cache falls back to
	/// Tropical.
	/// </summary>
	void Start() {
		Apply(Local("CARD_THEME"), Local("SOUND_THEME"), Local("ENV_THEME"));
	}

	int Local(string variable) {
		int theme = MenuItems.ReadVar(variable, 0);
		return Available((Themes)theme) ? theme : 0;
	}

	static string ThemeUrl(Themes theme) {
		return THEME_URL + theme + ".unity3d";
	}

	static bool Available(Themes theme) {
		return theme == Themes.Tropic || Caching.IsVersionCached(ThemeUrl(theme), THEME_VERSION);
	}

	/// <summary>
	/// Applies the chosen themes that changed. Returns false, changing nothing, when one of them is
	/// not available locally; DownloadTheme then brings it.
	/// </summary>
	public bool UpdateTheme() {
		int card = MenuItems.ReadVar("CARD_THEME", 0);
		int sound = MenuItems.ReadVar("SOUND_THEME", 0);
		int env = MenuItems.ReadVar("ENV_THEME", 0);
		foreach (int theme in new int[] { card, sound, env }) {
			if (!Available((Themes)theme)) {
				missingTheme = (Themes)theme;
				return false;
			}
		}
		Apply(card, sound, env);
		return true;
	}

	void Apply(int card, int sound, int env) {
		if (card != cardTheme) {
			cardTheme = card;
			CardMaterials.InitMat(cardMaterials[card]);
		}
		if (sound != soundTheme) {
			soundTheme = sound;
			SoundEffect.PlayMusic(music[sound]);
		}
		if (env != envTheme) {
			envTheme = env;
			Environment.DestroyEnvironment();
			Instantiate(environments[env]);
		}
	}

	public void DownloadTheme() {
		StartCoroutine(Download(missingTheme));
	}

	IEnumerator Download(Themes theme) {
		WWW www = WWW.LoadFromCacheOrDownload(ThemeUrl(theme), THEME_VERSION);
		while (!www.isDone) {
			menuItems.SetMessage("DOWNLOADING_MESSAGE", "Downloading: " + Mathf.RoundToInt(www.progress * 100f) + "%");
			yield return null;
		}
		if (!string.IsNullOrEmpty(www.error)) {
			menuItems.SetMessage("DOWNLOADING_MESSAGE", "Download failed: " + www.error);
			yield break;
		}
		// Unless the player cancelled meanwhile, Theme opens and applies the downloaded theme.
		if (MenuItems.ReadVar("CARD_THEME", 0) == (int)theme || MenuItems.ReadVar("SOUND_THEME", 0) == (int)theme || MenuItems.ReadVar("ENV_THEME", 0) == (int)theme) {
			menuItems.LoadMenu("Theme");
		}
	}
}
