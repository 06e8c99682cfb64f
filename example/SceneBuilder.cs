/*
 * Builds the scene objects the game's components expect, creating them between Host.BeginScene and
 * Host.EndScene. Create first makes an inactive "Prefabs" root, and Prefab hangs every template
 * under it. Instantiated copies then become active, while the templates themselves stay dormant.
 * Then come the cameras, light, colours, sound, input, menu, the game and online managers wired to
 * each other, the themes, the HUD seats, and the Kongregate and purchase objects. The public
 * fields hand the key components to the driver and to Program.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part of the game's scene: builds the objects, components, prefabs and field wiring
/// that the Unity scene would hold, then loads it. Art is blank placeholders.
/// </summary>
public class SceneBuilder
{
	/// <summary>
	/// Create sets these fields. Driver reads menuItems and menuStripes, and Program sends messages
	/// to kongregate.
	/// </summary>
	public MenuItems menuItems;
	public MenuStripes menuStripes;
	public GameManager gameManager;
	public OnlineGame onlineGame;
	public ThemeManager themeManager;
	public Light sceneLight;
	public Camera mainCamera;
	public GameObject kongregate;

	/// <summary>
	/// This is the inactive parent of every template made through Prefab.
	/// </summary>
	GameObject prefabs;

	/// <summary>
	/// The component types are added in the order given; with no parent, the object stays at the
	/// scene root.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, params Type[] components) {
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Each call creates a separate material on the shader found by the name "Placeholder"; only
	/// the material names differ.
	/// </summary>
	static Material Mat(string name) { return new Material(Shader.Find("Placeholder")) { name = name }; }

	static T Renderer<T>(GameObject go, Material mat) where T : Renderer {
		T r = go.AddComponent<T>();
		r.sharedMaterial = mat;
		return r;
	}

	static tk2dTextMesh Text(string name, Transform parent) { return Make(name, parent, typeof(MeshRenderer), typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>(); }

	/// <summary>
	/// Because the parent is inactive, templates are inactive in the hierarchy until they are
	/// instantiated.
	/// </summary>
	GameObject Prefab(string name) { return Make(name, prefabs.transform); }

	public static SceneBuilder Build() {
		// The objects must be created between these two calls.
		Host.BeginScene();
		SceneBuilder s = new SceneBuilder();
		s.Create();
		Host.EndScene();
		return s;
	}

	void Create() {
		prefabs = Make("Prefabs");
		// The root is deactivated before any template is added, so the templates' components do
		// not start while they are stored here.
		prefabs.SetActive(false);

		GameObject mainCam = Make("Main Camera", null, typeof(Camera), typeof(Glow11.Glow11), typeof(AudioListener));
		// The "MainCamera" tag is what makes this camera Camera.main.
		mainCam.tag = "MainCamera";
		mainCamera = mainCam.camera;
		GameObject hudCam = Make("HUD Camera", null, typeof(Camera));
		Camera hud = hudCam.camera;
		hud.orthographic = true;
		// Depth 1 draws the HUD after the main camera, whose depth is left at the default of 0.
		hud.depth = 1;
		hudCam.transform.position = new Vector3(0f, 0f, -10f);

		sceneLight = Make("Light", null, typeof(Light)).light;
		sceneLight.shadows = LightShadows.Soft;

		ColorManager colors = Make("Colors", null, typeof(ColorManager)).GetComponent<ColorManager>();
		// Eight base colours are set.
		colors.baseColors = new Color[] {
			new Color(0.9f, 0.2f, 0.2f), new Color(0.9f, 0.5f, 0.1f), new Color(0.8f, 0.8f, 0.1f), new Color(0.2f, 0.7f, 0.2f),
			new Color(0.1f, 0.7f, 0.7f), new Color(0.2f, 0.4f, 0.9f), new Color(0.5f, 0.2f, 0.8f), new Color(0.8f, 0.2f, 0.6f)
		};

		GameObject sound = Make("Sound");
		SoundEffect se = sound.AddComponent<SoundEffect>();
		// Each sound slot gets its own AudioSource on the same object.
		se.music = sound.AddComponent<AudioSource>();
		se.move = sound.AddComponent<AudioSource>();
		se.menuConfirm = sound.AddComponent<AudioSource>();
		se.menuBack = sound.AddComponent<AudioSource>();
		se.highlight = sound.AddComponent<AudioSource>();
		se.powerUp = sound.AddComponent<AudioSource>();
		se.powerDown = sound.AddComponent<AudioSource>();
		se.powerFind = sound.AddComponent<AudioSource>();
		se.mismatch = sound.AddComponent<AudioSource>();

		// The close icon sits in the HUD's corner; its trigger counts as Back.
		GameObject close = Make("CloseIcon", hudCam.transform, typeof(tk2dSprite));
		// The collider and the TriggerEventSource on this child of the close icon provide the
		// trigger.
		Make("Trigger", close.transform, typeof(BoxCollider), typeof(TriggerEventSource));
		Make("Input", null, typeof(InputManager)).GetComponent<InputManager>().closeIcon = close.transform;

		GameObject cursor = Make("Cursor", hudCam.transform, typeof(CursorObject));
		Make("Sprite", cursor.transform, typeof(tk2dSprite));
		// The cursor works in the HUD camera's space.
		cursor.GetComponent<CursorObject>().HUDcam = hud;

		Make("CardMaterials", null, typeof(CardMaterials));

		// The menu: MenuStripes before MenuItems, so the stripes exist when the first menu loads.
		GameObject menu = Make("Menu", hudCam.transform, typeof(MenuStripes), typeof(MenuItems));
		menuStripes = menu.GetComponent<MenuStripes>();
		menuItems = menu.GetComponent<MenuItems>();
		menuStripes.mainCam = mainCamera;
		menuStripes.hudMotionBlur = hudCam;
		menuStripes.sceneMotionBlur = mainCam;
		// Twelve menu stripes are set.
		menuStripes.stripenum = 12;
		menuStripes.background = Renderer<MeshRenderer>(Make("Background", hudCam.transform), Mat("Background"));
		menuStripes.stripe_prefab = StripePrefab();
		menuItems.menuItem_prefab = ItemPrefab("MenuItem", false);
		menuItems.menuSliderItem_prefab = ItemPrefab("MenuSliderItem", true);
		menuItems.menuTextItem_prefab = ItemPrefab("MenuTextItem", false);
		menuItems.menuSelect_prefab = Prefab("MenuSelect");
		// MenuSelect is a template like the others; its collider and trigger source are added
		// after creation.
		menuItems.menuSelect_prefab.AddComponent<BoxCollider>();
		menuItems.menuSelect_prefab.AddComponent<TriggerEventSource>();
		menuItems.itemParent = Make("Items", menu.transform).transform;
		menuItems.sceneLight = sceneLight;
		menuItems.HUDcam = hud;
		// This sprite is set as the loading screen.
		menuItems.loadingScreen = Make("Loading", hudCam.transform, typeof(tk2dSprite));

		onlineGame = Make("Online", null, typeof(OnlineGame)).GetComponent<OnlineGame>();
		gameManager = Make("Game", null, typeof(GameManager)).GetComponent<GameManager>();
		// The menu, online and game managers hold references to one another in both directions.
		menuItems.gameManager = gameManager;
		onlineGame.menuItems = menuItems;
		onlineGame.gameManager = gameManager;
		gameManager.menuItems = menuItems;
		gameManager.onlineGame = onlineGame;
		gameManager.gameCamera = mainCamera;
		gameManager.card_prefab = CardPrefab();
		gameManager.deck_prefab = Prefab("Deck");
		// Decks are instantiated from this template, which carries only a Deck component.
		gameManager.deck_prefab.AddComponent<Deck>();

		themeManager = Make("Themes", null, typeof(ThemeManager)).GetComponent<ThemeManager>();
		themeManager.menuItems = menuItems;
		// The materials, environments and music arrays share the same theme order: Tropical,
		// Fantasy, Sci-Fi, Simple. An index therefore picks the matching entry in all three.
		themeManager.cardMaterials = new Material[] { Mat("Cards Tropical"), Mat("Cards Fantasy"), Mat("Cards Sci-Fi"), Mat("Cards Simple") };
		themeManager.environments = new GameObject[] { TropicalPrefab(), FantasyPrefab(), SciFiPrefab(), SimplePrefab() };
		themeManager.music = new AudioClip[] { new AudioClip { name = "Music Tropical" }, new AudioClip { name = "Music Fantasy" }, new AudioClip { name = "Music Sci-Fi" }, new AudioClip { name = "Music Simple" } };

		StripeMessage stripe = Make("StripeMessage", hudCam.transform, typeof(StripeMessage)).GetComponent<StripeMessage>();
		stripe.textMesh = Text("Text", stripe.transform);

		// Four HUD seats are created, with index 0 to 3; each gets name, score, turn and power
		// text meshes.
		for (int i = 0; i < 4; i++) {
			PlayerInfo info = Make("Player" + (i + 1), hudCam.transform, typeof(PlayerInfo)).GetComponent<PlayerInfo>();
			info.index = i;
			info.nameText = Text("Name", info.transform);
			info.scoreText = Text("Score", info.transform);
			info.turnText = Text("Turn", info.transform);
			info.powerText = Text("Power", info.transform);
		}

		// Program sends OnKongregateAPILoaded to this object.
		kongregate = Make("Kongregate", null, typeof(Kongregate));
		Make("Purchase", null, typeof(PurchaseManager)).GetComponent<PurchaseManager>().menuItems = menuItems;
	}

	GameObject StripePrefab() {
		GameObject stripe = Prefab("Stripe");
		stripe.AddComponent<tk2dSprite>();
		GameObject high = Make("HighLight", stripe.transform);
		Renderer<MeshRenderer>(high, Mat("StripeHighlight"));
		// The stripe's highlight starts inactive.
		high.SetActive(false);
		return stripe;
	}

	GameObject ItemPrefab(string name, bool slider) {
		GameObject item = Prefab(name);
		item.AddComponent<MenuItemObject>();
		// MenuRows finds the item text by the child name "TextMesh", so this name must stay.
		Text("TextMesh", item.transform);
		GameObject help = Make("HelpIcon", item.transform, typeof(MeshRenderer), typeof(tk2dTextMesh));
		Make("Circle", help.transform, typeof(tk2dSprite));
		// Only the slider template gets a Slider child with a path sprite.
		if (slider) {
			GameObject knob = Make("Slider", item.transform, typeof(Slider));
			Make("Path", knob.transform, typeof(tk2dSprite));
		}
		return item;
	}

	GameObject CardPrefab() {
		GameObject card = Prefab("Card");
		Renderer<MeshRenderer>(card, Mat("Cards"));
		card.AddComponent<BoxCollider>();
		card.AddComponent<MegaMeshPage>();
		card.AddComponent<MegaModifyObject>();
		card.AddComponent<MegaBend>();
		CardAnim anim = card.AddComponent<CardAnim>();
		// The flip sound is its own AudioSource on the card.
		anim.flipSound = card.AddComponent<AudioSource>();
		card.AddComponent<Card>();
		Material shadow = Mat("CardShadow");
		// The shadow material's _Fade is set to 0.3.
		shadow.SetFloat("_Fade", 0.3f);
		Renderer<MeshRenderer>(Make("Shadow", card.transform), shadow);
		// The card's highlight starts inactive.
		Renderer<MeshRenderer>(Make("Highlight", card.transform), Mat("CardHighlight")).gameObject.SetActive(false);
		return card;
	}

	GameObject EnvironmentPrefab(string name, bool glow) {
		GameObject env = Prefab(name);
		Environment e = env.AddComponent<Environment>();
		// Of the four environments, only Fantasy and SciFi set NeedsGlow11.
		e.NeedsGlow11 = glow;
		return env;
	}

	GameObject TropicalPrefab() {
		GameObject env = EnvironmentPrefab("Tropical", false);
		GameObject hold = Make("DeckHold0", env.transform, typeof(MeshRenderer));
		// DeckHold0 is scaled to 1.2 by 1.6, the same as the GameManager card spacing, with a
		// height of 0.1.
		hold.transform.localScale = new Vector3(1.2f, 0.1f, 1.6f);
		GameObject flocks = Make("Butterflies", env.transform, typeof(GenObj));
		GameObject flock = Make("Flock", flocks.transform, typeof(FlockBehaviour));
		flock.transform.position = new Vector3(0f, 1f, 0f);
		flock.GetComponent<FlockBehaviour>().radius = 3f;
		GameObject fly = Make("Butterfly", flock.transform);
		Make("WingL", fly.transform, typeof(tk2dSprite));
		Make("WingR", fly.transform, typeof(tk2dSprite));
		Butterfly b = fly.AddComponent<Butterfly>();
		// The butterfly is tied to the flock it sits under.
		b.flockControl = flock.GetComponent<FlockBehaviour>();
		b.simpleGlow = Make("SimpleGlow", fly.transform, typeof(tk2dSprite));
		GenObj gen = flocks.GetComponent<GenObj>();
		gen.source = flock;
		// The GenObj uses the flock as its source with a count of 5.
		gen.count = 5;
		return env;
	}

	GameObject FantasyPrefab() {
		GameObject env = EnvironmentPrefab("Fantasy", true);
		FANT_Environment f = env.AddComponent<FANT_Environment>();
		f.windRepel = Make("WindRepel", env.transform).transform;
		// Both wind objects start inactive.
		f.windRepel.gameObject.SetActive(false);
		f.windAttract = Make("WindAttract", env.transform).transform;
		f.windAttract.gameObject.SetActive(false);
		f.particles = Make("Particles", env.transform, typeof(ParticleSystem)).transform;
		// partSys is the ParticleSystem on the Particles object.
		f.partSys = f.particles.particleSystem;
		f.stone = Mat("Stone");
		f.clouds = Mat("Clouds");
		f.cloudsT = Make("Clouds", env.transform, typeof(MeshRenderer)).transform;
		f.cloudsT.renderer.sharedMaterial = f.clouds;
		// The cloud plane is scaled to 200 by 200.
		f.cloudsT.localScale = new Vector3(200f, 200f, 1f);
		return env;
	}

	GameObject SciFiPrefab() {
		GameObject env = EnvironmentPrefab("SciFi", true);
		GameObject field = Make("ForceField", env.transform, typeof(MeshRenderer));
		field.renderer.sharedMaterial = Mat("ForceField");
		ForceFieldAnim anim = field.AddComponent<ForceFieldAnim>();
		anim.space = Mat("Space");
		anim.trail = Mat("Trail");
		// This shader is looked up by its name, "Particles/Additive".
		anim.additiveShader = Shader.Find("Particles/Additive");
		return env;
	}

	/// <summary>
	/// The Simple environment has only the Environment component, with NeedsGlow11 false.
	/// </summary>
	GameObject SimplePrefab() { return EnvironmentPrefab("Simple", false); }
}
