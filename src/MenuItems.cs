/*
 * Builds and runs a menu drawn on horizontal stripes. A static table of named menus (menuData) is
 * padded to the stripe count, and its rows with dictionary keys are indexed so they can be edited
 * in place. LoadMenu then turns a menu's rows into MenuItemObject instances placed on the stripes.
 * Mouse events come from per-stripe triggers created in Awake, and keyboard and axis input is
 * polled in Update; both lead into MenuAction, which switches menus, writes settings and starts,
 * resumes or ends games. Settings travel as key;value strings that ParseVariables and LoadMenu
 * pass to WriteVar, and GenerateGameMode reads those keys back into a GameMode.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Expects a single live instance. Awake stores itself in thisobj, which the static WriteVar
/// dereferences for the SHADOWS key, so that key must not be written before Awake has run.
/// </summary>
public class MenuItems : MonoBehaviour
{
	/// <summary>
	/// Theme display names. They label the rows of the theme menus, and ThemeName uses them to
	/// label the theme indices stored under CARD_THEME, SOUND_THEME and ENV_THEME.
	/// </summary>
	private const string THEME_TROP = "Tropical";

	private const string THEME_FANT = "Fantasy";

	private const string THEME_SCIF = "Sci-Fi";

	private const string THEME_SIMP = "Simple";

	/// <summary>
	/// Rule and player-type presets that menuData's rows are built from.
	/// </summary>
	private const string DEFAULT_AI_DIFFICULTY = "0AI_DIFFICULTY;49;1AI_DIFFICULTY;49;2AI_DIFFICULTY;49;3AI_DIFFICULTY;49;";

	/// <summary>
	/// Pairs of key;value that LoadMenu and ParseVariables write through WriteVar. This string does
	/// not end in ';', so menu entries add one before appending a player preset; without it
	/// "MIX_MANY_CARDS;0" and "0PLAYER_TYPE" would merge and the pairs would shift. With these
	/// values GenerateGameMode builds groups of 2 cards (SAME_CARDS 0 + 2), 10 groups (CARD_PAIRS 8
	/// + 2) and 30 seconds per move (TIME_LIMIT 20 + 10).
	/// </summary>
	private const string NORMAL_RULES = "CARD_PAIRS;8;SAME_CARDS;0;TIME_ATTACK;0;0AI_DIFFICULTY;49;1AI_DIFFICULTY;49;2AI_DIFFICULTY;49;3AI_DIFFICULTY;49;TIME_LIMIT;20;TIME_LIMIT_ENABLED;1;MIX_MANY_CARDS;0";

	/// <summary>
	/// Player-type presets for seats 0 to 3. The type index follows the row order of the Player
	/// Type menu: 0 Local, 1 CPU, 2 Online, 3 Off. With this preset seat 0 is local, seat 1 is a
	/// CPU, and the third and fourth seats are skipped by GenerateGameMode.
	/// </summary>
	private const string LOCAL_VS_CPU = "0PLAYER_TYPE;0;1PLAYER_TYPE;1;2PLAYER_TYPE;3;3PLAYER_TYPE;3;";

	private const string ALL_LOCAL = "0PLAYER_TYPE;0;1PLAYER_TYPE;0;2PLAYER_TYPE;0;3PLAYER_TYPE;0;";

	private const string LOCAL_VS_3ONLINE = "0PLAYER_TYPE;0;1PLAYER_TYPE;2;2PLAYER_TYPE;2;3PLAYER_TYPE;2;";

	private const string LOCAL_VS_ONLINE = "0PLAYER_TYPE;0;1PLAYER_TYPE;2;2PLAYER_TYPE;3;3PLAYER_TYPE;3;";

	/// <summary>
	/// CARD_PAIRS 24 yields 26 groups, and TIME_ATTACK 1 makes GenerateGameMode create a single
	/// seat. The string has no trailing ';', so the New Game entry adds one before ALL_LOCAL.
	/// </summary>
	private const string TIME_ATTACK = "CARD_PAIRS;24;SAME_CARDS;0;TIME_ATTACK;1";

	/// <summary>
	/// The rules presets below end in ';', so Special Modes appends LOCAL_VS_CPU to them directly.
	/// Through GenerateGameMode: TWO_OR_THREE and TRIPLES give groups of 3, CARD_MIX groups of 5
	/// with 45 seconds, FIRST_TAKES_ALL 2 groups of 8 with 60 seconds, and LUCKY_PAIR 3 groups of
	/// 15 with 60 seconds.
	/// </summary>
	private const string CLASSIC_RULES = "CARD_PAIRS;8;SAME_CARDS;0;MIX_MANY_CARDS;0;TIME_LIMIT;20;TIME_LIMIT_ENABLED;1;0AI_DIFFICULTY;49;1AI_DIFFICULTY;49;2AI_DIFFICULTY;49;3AI_DIFFICULTY;49;";

	private const string TWO_OR_THREE_RULES = "CARD_PAIRS;8;SAME_CARDS;1;MIX_MANY_CARDS;1;TIME_LIMIT;20;TIME_LIMIT_ENABLED;1;0AI_DIFFICULTY;49;1AI_DIFFICULTY;49;2AI_DIFFICULTY;49;3AI_DIFFICULTY;49;";

	private const string TRIPLES_RULES = "CARD_PAIRS;8;SAME_CARDS;1;MIX_MANY_CARDS;0;TIME_LIMIT;20;TIME_LIMIT_ENABLED;1;0AI_DIFFICULTY;49;1AI_DIFFICULTY;49;2AI_DIFFICULTY;49;3AI_DIFFICULTY;49;";

	private const string CARD_MIX_RULES = "CARD_PAIRS;8;SAME_CARDS;3;MIX_MANY_CARDS;1;TIME_LIMIT;35;TIME_LIMIT_ENABLED;1;0AI_DIFFICULTY;49;1AI_DIFFICULTY;49;2AI_DIFFICULTY;49;3AI_DIFFICULTY;49;";

	private const string FIRST_TAKES_ALL_RULES = "CARD_PAIRS;0;SAME_CARDS;6;MIX_MANY_CARDS;0;TIME_LIMIT;50;TIME_LIMIT_ENABLED;1;0AI_DIFFICULTY;49;1AI_DIFFICULTY;49;2AI_DIFFICULTY;49;3AI_DIFFICULTY;49;";

	private const string LUCKY_PAIR_RULES = "CARD_PAIRS;1;SAME_CARDS;13;MIX_MANY_CARDS;1;TIME_LIMIT;50;TIME_LIMIT_ENABLED;1;0AI_DIFFICULTY;49;1AI_DIFFICULTY;49;2AI_DIFFICULTY;49;3AI_DIFFICULTY;49;";

	/// <summary>
	/// Slider descriptors. The first field is the variable key the row edits; SetupPagedText
	/// rebuilds the PAGE one with the page count as its second field. The remaining fields are read
	/// by the slider row object, not by this class.
	/// </summary>
	private const string CARD_PAIRS_DOUBLE = "CARD_PAIRS;25;11;4;2";

	private const string CARD_PAIRS = "CARD_PAIRS;25;11;2;1";

	private const string CARDS_IN_PAIR = "SAME_CARDS;13;0;2;1";

	private const string AI_DIFFICULTY = "AI_DIFFICULTY;100;49;1;1";

	private const string PLAYERS = "PLAYERS;3;0;2;1";

	/// <summary>
	/// Switch descriptors: a key followed by one value. The keys match the names that WriteVar
	/// applies side effects for, or that GenerateGameMode and MenuAction read.
	/// </summary>
	private const string TIME_LIMIT_ENABLED = "TIME_LIMIT_ENABLED;1";

	private const string POWER_UPS_DOWNS = "POWER_UPS_DOWNS;1";

	private const string PRIVATE_SERVER = "PRIVATE_SERVER;0";

	private const string TIME_LIMIT = "TIME_LIMIT;111;19;10;1";

	private const string PAGE_SLIDER = "PAGE;1;0;1;1";

	private const string MUSIC_VOL = "MUSIC_VOL;101;80;0;1";

	private const string SOUND_VOL = "SOUND_VOL;101;80;0;1";

	private const string SHADOWS = "SHADOWS;1";

	private const string DECORATIONS = "DECORATIONS;1";

	private const string CARD_SELECT_SOUND = "CARD_SELECT_SOUND;1";

	private const string CAMERA_MOVEMENT = "CAMERA_MOV;101;80;0;1";

	private const string MOTION_BLUR = "MOTION_BLUR;1";

	private const string FLIP_SPEED = "FLIP_SPEED;101;80;0;1";

	/// <summary>
	/// In-memory cache in front of PlayerPrefs for integer settings. It is static and created only
	/// once, so values outlive any single instance, whereas Awake replaces menuStrings.
	/// </summary>
	private static Dictionary<string, int> menuVariables = new Dictionary<string, int>();

	private static MenuItems thisobj;

	public GameObject menuItem_prefab;

	public GameObject menuSliderItem_prefab;

	public GameObject menuTextItem_prefab;

	public GameObject menuSelect_prefab;

	public Transform itemParent;

	public Light sceneLight;

	public Camera HUDcam;

	private MenuStripes menuStripes;

	public GameManager gameManager;

	/// <summary>
	/// Recomputed on every Update from the HUD camera's viewport corners, half a unit inside the
	/// left edge.
	/// </summary>
	public static float helpIconX;

	/// <summary>
	/// Half a unit in from the right edge and one unit down from the top, in HUD camera world
	/// space.
	/// </summary>
	public static Vector2 quitIconPos;

	/// <summary>
	/// CAMERA_MOV divided by 100, set by WriteVar; the default of 100 gives 1.
	/// </summary>
	public static float cameraMov;

	/// <summary>
	/// Live row objects in the order of the loaded list. Trigger ids and HighlightItem index into
	/// this list directly.
	/// </summary>
	private List<MenuItemObject> currentItems;

	/// <summary>
	/// Name of the last menu loaded by name. Loading a bare list, as the help page does, leaves it
	/// unchanged, so the help page's Back row can reopen it.
	/// </summary>
	private string currentMenu;

	/// <summary>
	/// One trigger per stripe, created in Awake. ActivateMenu switches them with the stripes.
	/// </summary>
	private List<GameObject> menuTriggers;

	/// <summary>
	/// String counterpart of menuVariables. It is created in Awake, so ReadStr and WriteStr need
	/// Awake to have run.
	/// </summary>
	private static Dictionary<string, string> menuStrings;

	/// <summary>
	/// Rows keyed by itemDictionary. These are the same objects held in menuData, so UpdateMenu and
	/// SetMessage can rename or re-enable a row and the next LoadMenu shows the change.
	/// </summary>
	private Dictionary<string, MenuItemData> menuItems;

	/// <summary>
	/// Index into currentItems. It is -1 right after a load until HighlightItem picks the first
	/// clickable row.
	/// </summary>
	private int highlightedId;

	public GameObject loadingScreen;

	/// <summary>
	/// Cleared on the 30th frame of Update, which then hides loadingScreen.
	/// </summary>
	public static bool Loading = true;

	/// <summary>
	/// Lerped by WriteVar from 1 to 4 across FLIP_SPEED 0 to 100.
	/// </summary>
	public static float FlipSpeed;

	public static bool Decorations;

	public static bool CardSelectSound;

	public static bool MotionBlur;

	/// <summary>
	/// Set by LoadMenu so the automatic highlight after a menu change plays no sound. The first
	/// hover clears it.
	/// </summary>
	private bool menuItemSupressSound;

	/// <summary>
	/// Seconds left before another click is accepted; each click sets it to 0.2.
	/// </summary>
	private float clickCooloff;

	/// <summary>
	/// Original Player Type option names, cached before UpdatePlayerTypeMenu rewrites those rows
	/// with a "Player N: " prefix.
	/// </summary>
	private List<string> playerTypeItems;

	/// <summary>
	/// Maps a menu to the menu it was opened from. Entries are added only by OpenMenuBackReg items
	/// and are read by Back actions.
	/// </summary>
	private Dictionary<string, string> previousMenus = new Dictionary<string, string>();

	/// <summary>
	/// Accumulated horizontal-axis movement. Whole units are spent as slider steps.
	/// </summary>
	private float sliderMove;

	/// <summary>
	/// Last PAGE value that Update acted on; compared each frame to detect page-slider changes.
	/// </summary>
	private int lastPage;

	private int frameNum;

	/// <summary>
	/// Text of each page built by SetupPagedText, or null before any paged menu is opened.
	/// </summary>
	private List<string> pages;

	/// <summary>
	/// Start uses this to default SHADOWS and MOTION_BLUR to 0 on phones.
	/// </summary>
	public static bool isMobile
	{
		get
		{
			return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
		}
	}

	public static bool isMetro
	{
		get
		{
			return Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX64 || Application.platform == RuntimePlatform.MetroPlayerX86;
		}
	}

	/// <summary>
	/// The menu counts as shown while the stripes are not hidden. Update ignores navigation input
	/// otherwise.
	/// </summary>
	private bool MenuShown
	{
		get
		{
			return !menuStripes.hideStripes;
		}
	}

	/// <summary>
	/// One shared instance is inserted by PadMenuData as every filler row, so changing it would
	/// change all padding rows at once. Its empty name keeps LoadMenu from matching it as a kept
	/// row and makes firstNamed skip it.
	/// </summary>
	private MenuItemData emptyItem = new MenuItemData
	{
		actionParam = string.Empty,
		name = string.Empty
	};

	/// <summary>
	/// Every menu by name. Index 0 is the heading before padding, and a Back or Cancel row usually
	/// comes last, which Update's Back key relies on. Each non-empty itemDictionary must be unique
	/// across all menus, because BuildMenuItemDict uses Dictionary.Add, which throws on duplicates.
	/// Rows are mutable and shared with menuItems, so runtime renames persist.
	/// </summary>
	private Dictionary<string, List<MenuItemData>> menuData = new Dictionary<string, List<MenuItemData>>
	{
		{
			"Empty",
			new List<MenuItemData>()
		},
		{
			"Pause",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Resume is a StartGame action. MenuAction sees gameManager.Paused and resumes
					// instead of building a new game.
					actionParam = string.Empty,
					name = "Pause"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = string.Empty,
					name = "Resume"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Confirm End Game",
					name = "End Game"
				}
			}
		},
		{
			"Confirm End Game",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					actionParam = string.Empty,
					name = "End Game"
				},
				new MenuItemData
				{
					action = MenuItemActions.EndGame,
					actionParam = string.Empty,
					name = "Confirm"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Pause",
					name = "Back"
				}
			}
		},
		{
			"Confirm Exit",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					actionParam = string.Empty,
					name = "Exit"
				},
				new MenuItemData
				{
					action = MenuItemActions.ExitGame,
					actionParam = string.Empty,
					name = "Confirm"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"Main Menu",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Rows marked fullOnly send non-full users to Purchase before their action
					// runs. For full users UpdateMenu blanks the REMOVE_ADS row and sets it to
					// Nothing, so it can no longer be clicked.
					actionParam = string.Empty,
					name = "CardMatch 3D",
					itemHelpRecord = "ABOUT"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "New Game",
					name = "New Game"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Play Online",
					name = "Play Online"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Progress",
					name = "Progress"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme",
					name = "Theme",
					itemHelpRecord = "THEME",
					fullOnly = true
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Settings",
					name = "Settings"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Credits",
					name = "Credits"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Unlock Full Version",
					fullOnly = true,
					itemDictionary = "REMOVE_ADS"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Confirm Exit",
					name = "Exit"
				}
			}
		},
		{
			"Settings",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Each slider and switch edits the key named first in its actionParam.
					// WriteVar applies volume, shadow, blur, decoration, flip and camera changes
					// as soon as a value is written.
					actionParam = string.Empty,
					name = "Settings"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = MUSIC_VOL,
					name = "Music Volume"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = SOUND_VOL,
					name = "Sound Volume"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = SHADOWS,
					name = "Shadows",
					itemHelpRecord = "SHADOWS"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = MOTION_BLUR,
					name = "Motion Blur",
					itemHelpRecord = "MOTION BLUR"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = DECORATIONS,
					name = "Decorations",
					itemHelpRecord = "DECORATIONS"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = CAMERA_MOVEMENT,
					name = "Camera Floating",
					itemHelpRecord = "CAMERA MOVEMENT"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = FLIP_SPEED,
					name = "Card Flip Speed",
					itemHelpRecord = "FLIP SPEED"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = CARD_SELECT_SOUND,
					name = "Card Highlight Sound",
					itemHelpRecord = "CARD SELECT SOUND"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"Credits",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The first Text row carries multi-line text with ^c markers. The empty Text
					// rows after it are inert, disabled-colored stripes that keep the website and
					// Back rows below that text. The website row has no actionParam; MenuAction
					// returns on its OPEN WEB key before reaching LoadMenu.
					actionParam = string.Empty,
					name = "Credits"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = "Created by: ^cFF0FAlex Example\n^cFFFFMusic by: ^c0F0FSam Sample\n\n^cFFFFFruit/Gem photos licensed from istockphoto.com\n^cFFFFSpace photos by NASA (Public Domain)\n\n^cFFFFVisit ^cF77Fwww.game-site.example\n^cFFFFContact: ^c97FFcontact@game-site.example\n\n^cFFFFTesters: Tester A, Tester B, Tester C"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					itemDictionary = "OPEN WEB",
					name = "Open Website"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"New Game",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Entry actionParams start with the target menu, followed by pairs that
					// LoadMenu writes first. Player vs Computer sets PLAYERS 0 (two seats), the
					// normal rules and LOCAL_VS_CPU, then opens Cards,Difficulty,Power. Custom
					// Game sets PLAYERS 2 (four seats), but LOCAL_VS_CPU turns the last two seats
					// off. It uses OpenMenuBackReg so that its Back row can return here.
					actionParam = string.Empty,
					name = "New Game"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Cards,Difficulty,Power;PLAYERS;0;" + NORMAL_RULES + ";" + LOCAL_VS_CPU,
					name = "Player vs Computer",
					itemHelpRecord = "PLAYER VS CPU"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Cards,Players,Power;PLAYERS;0;" + NORMAL_RULES + ";" + ALL_LOCAL,
					name = "Player vs Player",
					itemHelpRecord = "PLAYER VS PLAYER"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Special Modes;" + NORMAL_RULES,
					name = "Special Modes",
					itemHelpRecord = "SPECIAL MODES"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenuBackReg,
					actionParam = "Custom Game;PLAYERS;2;" + NORMAL_RULES + ";" + LOCAL_VS_CPU,
					name = "Custom Game",
					itemHelpRecord = "CUSTOM GAME",
					fullOnly = true
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Time Attack;" + TIME_ATTACK + ";" + ALL_LOCAL,
					name = "Time Attack",
					itemHelpRecord = "TIME ATTACK"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"Time Attack",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The Disable row is an inert stripe between the note and Back.
					actionParam = string.Empty,
					name = "Time Attack"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = string.Empty,
					name = "Start Game!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = CARD_PAIRS_DOUBLE,
					name = "Cards"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = POWER_UPS_DOWNS,
					name = "Power Ups/Downs",
					itemHelpRecord = "POWER"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = "Note: Only scores with 52 cards and power-ups/downs are submitted to leaderboards for comparison with other players. Others are available only locally."
				},
				new MenuItemData
				{
					action = MenuItemActions.Disable
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "New Game",
					name = "Back"
				}
			}
		},
		{
			"Special Modes",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// These rules presets end in ';' and are joined straight to LOCAL_VS_CPU. The
					// modes without a pairs slider open Difficulty,Power, because their group
					// counts come only from the preset.
					actionParam = string.Empty,
					name = "Special Modes"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Pairs,Difficulty,Power;" + TWO_OR_THREE_RULES + LOCAL_VS_CPU,
					name = "2 or 3?",
					itemHelpRecord = "2 OR 3"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Pairs,Difficulty,Power;" + CARD_MIX_RULES + LOCAL_VS_CPU,
					name = "Card Mix",
					itemHelpRecord = "CARD MIX"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Pairs,Difficulty,Power;" + TRIPLES_RULES + LOCAL_VS_CPU,
					name = "Triples",
					itemHelpRecord = "TRIPLES",
					fullOnly = true
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Difficulty,Power;" + FIRST_TAKES_ALL_RULES + LOCAL_VS_CPU,
					name = "First takes all",
					itemHelpRecord = "FIRST TAKES ALL",
					fullOnly = true
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Difficulty,Power;" + LUCKY_PAIR_RULES + LOCAL_VS_CPU,
					name = "Lucky Pair",
					itemHelpRecord = "LUCKY PAIR",
					fullOnly = true
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "New Game",
					name = "Back"
				}
			}
		},
		{
			"Load Rules Preset",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Each row is a Back action carrying a rules preset. MenuAction parses the
					// preset and then returns to the menu registered in previousMenus, which is
					// Custom Game because it opens this menu with OpenMenuBackReg. The presets
					// hold no player types, so seat setup is kept.
					actionParam = string.Empty,
					name = "Load Rules Preset"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					actionParam = CLASSIC_RULES,
					name = "Classic",
					itemHelpRecord = "CLASSIC"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					actionParam = TWO_OR_THREE_RULES,
					name = "2 or 3?",
					itemHelpRecord = "2 OR 3"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					actionParam = TRIPLES_RULES,
					name = "Triples",
					itemHelpRecord = "TRIPLES"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					actionParam = CARD_MIX_RULES,
					name = "Card Mix",
					itemHelpRecord = "CARD MIX"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					actionParam = FIRST_TAKES_ALL_RULES,
					name = "First takes all",
					itemHelpRecord = "FIRST TAKES ALL"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					actionParam = LUCKY_PAIR_RULES,
					name = "Lucky Pair",
					itemHelpRecord = "LUCKY PAIR"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					actionParam = string.Empty,
					name = "Back"
				}
			}
		},
		{
			"Custom Game",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// UpdateMenu enables Setup Server only when the current settings produce an
					// online game. The final Back row returns to whichever menu opened Custom Game
					// through OpenMenuBackReg.
					actionParam = string.Empty,
					name = "Custom Game"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = string.Empty,
					name = "Start Game"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Custom Players",
					name = "Setup Players",
					itemDictionary = "CUSTOM_GAME_PLAYERS"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Custom Cards",
					name = "Setup Cards",
					itemDictionary = "CUSTOM_GAME_CARDS"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Custom Rules",
					name = "Setup Rules",
					itemDictionary = "CUSTOM_GAME_RULES"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Setup Server",
					name = "Setup Server",
					itemDictionary = "CUSTOM_GAME_SERVER"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenuBackReg,
					actionParam = "Load Rules Preset",
					name = "Load Rules Preset",
					itemHelpRecord = "LOAD RULES PRESET"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					actionParam = string.Empty,
					name = "Back"
				}
			}
		},
		{
			"Custom Cards",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The three Custom submenus return with OpenMenu rows named "Back". These do
					// not touch previousMenus, so Custom Game's own Back target survives the round
					// trip.
					actionParam = string.Empty,
					name = "Setup Cards"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = CARD_PAIRS,
					name = "Card Pairs",
					itemHelpRecord = "CARD PAIRS"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = CARDS_IN_PAIR,
					name = "Cards in Pair",
					itemHelpRecord = "CARDS IN PAIR"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = "MIX_MANY_CARDS;0",
					name = "Mixed Cards in Pair Mode",
					itemHelpRecord = "MIXED CARDS"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Custom Game",
					name = "Back"
				}
			}
		},
		{
			"Custom Rules",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Two rows share the label Time Limit: a switch for TIME_LIMIT_ENABLED and a
					// slider for TIME_LIMIT, which GenerateGameMode adds to 10 seconds.
					actionParam = string.Empty,
					name = "Setup Rules"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = TIME_LIMIT_ENABLED,
					name = "Time Limit"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = TIME_LIMIT,
					name = "Time Limit"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = POWER_UPS_DOWNS,
					name = "Power Ups/Downs",
					itemHelpRecord = "POWER"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Custom Game",
					name = "Back"
				}
			}
		},
		{
			"Custom Players",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// UpdateMenu renames the four player rows from their stored types on every
					// load. It sets each CPU skill slider to Slider only when that seat's type is
					// 1, and to Disable otherwise.
					actionParam = string.Empty,
					name = "Setup Players"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Player Type",
					name = "Player 1",
					itemDictionary = "0PLAYER_TYPE",
					itemHelpRecord = "PLAYER TYPE"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Player Type",
					name = "Player 2",
					itemDictionary = "1PLAYER_TYPE",
					itemHelpRecord = "PLAYER TYPE"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Player Type",
					name = "Player 3",
					itemDictionary = "2PLAYER_TYPE",
					itemHelpRecord = "PLAYER TYPE"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Player Type",
					name = "Player 4",
					itemDictionary = "3PLAYER_TYPE",
					itemHelpRecord = "PLAYER TYPE"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = "0" + AI_DIFFICULTY,
					name = "CPU 1 skill",
					itemDictionary = "CPU1SKILL",
					itemHelpRecord = "AI_SKILL"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = "1" + AI_DIFFICULTY,
					name = "CPU 2 skill",
					itemDictionary = "CPU2SKILL",
					itemHelpRecord = "AI_SKILL"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = "2" + AI_DIFFICULTY,
					name = "CPU 3 skill",
					itemDictionary = "CPU3SKILL",
					itemHelpRecord = "AI_SKILL"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = "3" + AI_DIFFICULTY,
					name = "CPU 4 skill",
					itemDictionary = "CPU4SKILL",
					itemHelpRecord = "AI_SKILL"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Custom Game",
					name = "Back"
				}
			}
		},
		{
			"Over 100 cards",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// MenuAction overwrites the actionParam of the CAUTION_BACK row with the menu
					// that asked to start, so Back returns there instead of to Main Menu.
					actionParam = string.Empty,
					name = "Caution: Over 100 cards!"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = string.Empty,
					name = "Start Game Anyway",
					itemHelpRecord = "TOO MANY CARDS"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back",
					itemDictionary = "CAUTION_BACK"
				}
			}
		},
		{
			"Player Type",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The row order fixes the type indices 0 to 3 stored in nPLAYER_TYPE.
					// UpdatePlayerTypeMenu fills in the empty actionParams and renames these rows
					// before the menu is shown.
					actionParam = string.Empty,
					name = "Select Player Type"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = string.Empty,
					name = "Local"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = string.Empty,
					name = "CPU"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = string.Empty,
					name = "Online"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = string.Empty,
					name = "Off"
				}
			}
		},
		{
			"Cards,Difficulty,Power",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// AutoHeading rows take the name of the item that opened the menu, unless that
					// item is named "Back". For example, this heading reads "Player vs Computer"
					// or "Player vs Player". The Difficulty slider edits seat 1, the CPU seat in
					// LOCAL_VS_CPU.
					action = MenuItemActions.AutoHeading,
					actionParam = string.Empty,
					name = "Heading"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = string.Empty,
					name = "Start Game!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = CARD_PAIRS_DOUBLE,
					name = "Cards"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = "1" + AI_DIFFICULTY,
					name = "Difficulty",
					itemHelpRecord = "AI_SKILL"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = POWER_UPS_DOWNS,
					name = "Power Ups/Downs",
					itemHelpRecord = "POWER"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "New Game",
					name = "Back"
				}
			}
		},
		{
			"Pairs,Difficulty,Power",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// This is opened from Special Modes, so the heading shows the chosen mode
					// name, such as "Card Mix".
					action = MenuItemActions.AutoHeading,
					actionParam = string.Empty,
					name = "Heading"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = string.Empty,
					name = "Start Game!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = CARD_PAIRS,
					name = "Pairs",
					itemHelpRecord = "CARD PAIRS"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = "1" + AI_DIFFICULTY,
					name = "Difficulty",
					itemHelpRecord = "AI_SKILL"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = POWER_UPS_DOWNS,
					name = "Power Ups/Downs",
					itemHelpRecord = "POWER"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "New Game",
					name = "Back"
				}
			}
		},
		{
			"Difficulty,Power",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// For modes whose group count is fixed by their preset, so no pairs slider is
					// offered.
					action = MenuItemActions.AutoHeading,
					actionParam = string.Empty,
					name = "Heading"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = string.Empty,
					name = "Start Game!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = "1" + AI_DIFFICULTY,
					name = "Difficulty",
					itemHelpRecord = "AI_SKILL"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = POWER_UPS_DOWNS,
					name = "Power Ups/Downs",
					itemHelpRecord = "POWER"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "New Game",
					name = "Back"
				}
			}
		},
		{
			"Cards,Players,Power",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The Players slider edits PLAYERS; GenerateGameMode adds 2 to it to get the
					// seat count.
					action = MenuItemActions.AutoHeading,
					actionParam = string.Empty,
					name = "Heading"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = string.Empty,
					name = "Start Game!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = CARD_PAIRS_DOUBLE,
					name = "Cards"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = PLAYERS,
					name = "Players"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = POWER_UPS_DOWNS,
					name = "Power Ups/Downs",
					itemHelpRecord = "POWER"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "New Game",
					name = "Back"
				}
			}
		},
		{
			"Theme",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The four labels are replaced by UpdateMenu from the stored theme indices on
					// every load. The global label shows "(Custom)" unless all three match.
					actionParam = string.Empty,
					name = "Theme"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Global Theme",
					name = "Global: ",
					itemDictionary = "GLOBAL_THEME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Card Theme",
					name = "Cards: ",
					itemDictionary = "CARDS_THEME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Sound Theme",
					name = "Sound: ",
					itemDictionary = "SOUND_THEME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Scene Theme",
					name = "Scene: ",
					itemDictionary = "ENV_THEME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"Global Theme",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Each option writes all three theme keys to the same index, then reopens
					// Theme, which checks whether the theme is available.
					name = "Select Global Theme"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;0;SOUND_THEME;0;ENV_THEME;0",
					name = "Global: " + THEME_TROP
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;1;SOUND_THEME;1;ENV_THEME;1",
					name = "Global: " + THEME_FANT
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;2;SOUND_THEME;2;ENV_THEME;2",
					name = "Global: " + THEME_SCIF
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;3;SOUND_THEME;3;ENV_THEME;3",
					name = "Global: " + THEME_SIMP
				}
			}
		},
		{
			"Card Theme",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Each row writes CARD_THEME and reopens Theme, where UpdateMenu may redirect
					// to Download Required.
					name = "Select Card Theme"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;0",
					name = "Cards: " + THEME_TROP
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;1",
					name = "Cards: " + THEME_FANT
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;2",
					name = "Cards: " + THEME_SCIF
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;3",
					name = "Cards: " + THEME_SIMP
				}
			}
		},
		{
			"Sound Theme",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					name = "Select Sound Theme"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;SOUND_THEME;0",
					name = "Sound: " + THEME_TROP
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;SOUND_THEME;1",
					name = "Sound: " + THEME_FANT
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;SOUND_THEME;2",
					name = "Sound: " + THEME_SCIF
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;SOUND_THEME;3",
					name = "Sound: " + THEME_SIMP
				}
			}
		},
		{
			"Scene Theme",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					name = "Select Scene Theme"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;ENV_THEME;0",
					name = "Scene: " + THEME_TROP
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;ENV_THEME;1",
					name = "Scene: " + THEME_FANT
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;ENV_THEME;2",
					name = "Scene: " + THEME_SCIF
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;ENV_THEME;3",
					name = "Scene: " + THEME_SIMP
				}
			}
		},
		{
			"Download Required",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Cancel writes index 0 to all three theme keys before reopening Theme.
					name = "Download Required"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = "Selected theme is not available locally and needs to be downloaded. Ensure you are connected to the internet and click Continue"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Downloading",
					name = "Continue"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;0;SOUND_THEME;0;ENV_THEME;0",
					name = "Cancel"
				}
			}
		},
		{
			"Downloading",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Loading this menu makes UpdateMenu call DownloadTheme. The
					// DOWNLOADING_MESSAGE row is an Update action and cannot be clicked.
					name = "Downloading Theme"
				},
				new MenuItemData
				{
					action = MenuItemActions.Update,
					actionParam = "Downloading",
					name = "...",
					itemDictionary = "DOWNLOADING_MESSAGE"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Theme;CARD_THEME;0;SOUND_THEME;0;ENV_THEME;0",
					name = "Cancel"
				}
			}
		},
		{
			"Play Online",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Find Open Game joins with a null server name; Join Private Game's Join row
					// passes PRIVATE so that MenuAction reads JOIN_SERVER instead. Both hosting
					// entries load the same preset, and only the heading they leave on Start
					// Online Game tells them apart.
					actionParam = string.Empty,
					name = "Play Online"
				},
				new MenuItemData
				{
					action = MenuItemActions.Type,
					actionParam = "NICKNAME; ",
					name = "Nick",
					itemHelpRecord = "NICK"
				},
				new MenuItemData
				{
					action = MenuItemActions.JoinOnline,
					actionParam = string.Empty,
					name = "Find Open Game",
					itemHelpRecord = "FIND OPEN GAME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Join Private Game",
					name = "Join Private Game",
					itemHelpRecord = "JOIN PRIVATE GAME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Start Online Game;PLAYERS;0;" + NORMAL_RULES + ";" + LOCAL_VS_3ONLINE,
					name = "Host Online Game",
					itemHelpRecord = "HOST ONLINE GAME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Start Online Game;PLAYERS;0;" + NORMAL_RULES + ";" + LOCAL_VS_3ONLINE,
					name = "Facebook Game",
					itemHelpRecord = "FACEBOOK GAME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"Join Private Game",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The Type row stores the server name under JOIN_SERVER, which MenuAction
					// reads with ServerName as its default.
					actionParam = string.Empty,
					name = "Join Private Game"
				},
				new MenuItemData
				{
					action = MenuItemActions.Type,
					actionParam = "JOIN_SERVER;ServerName",
					name = "Server Name",
					itemHelpRecord = "JOIN SERVERNAME"
				},
				new MenuItemData
				{
					action = MenuItemActions.JoinOnline,
					actionParam = "PRIVATE",
					name = "Join"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Play Online",
					name = "Back"
				}
			}
		},
		{
			"Start Online Game",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// As an AutoHeading, this row takes the name of the Play Online entry that
					// opened the menu. MenuAction inspects that text through the START ONLINE GAME
					// key to choose between the two hosting calls. Start writes LOCAL_VS_3ONLINE
					// again before building the game.
					action = MenuItemActions.AutoHeading,
					actionParam = string.Empty,
					name = "Host Online Game",
					itemDictionary = "START ONLINE GAME"
				},
				new MenuItemData
				{
					action = MenuItemActions.StartGame,
					actionParam = LOCAL_VS_3ONLINE,
					name = "Start Game"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = CARD_PAIRS_DOUBLE,
					name = "Cards"
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = PLAYERS,
					name = "Players"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = PRIVATE_SERVER,
					name = "Private Server",
					itemHelpRecord = "PRIVATE SERVER"
				},
				new MenuItemData
				{
					action = MenuItemActions.Type,
					actionParam = "SERVER_NAME;MyServer",
					name = "Server Name",
					itemHelpRecord = "SERVER NAME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenuBackReg,
					actionParam = "Custom Game;" + LOCAL_VS_ONLINE + "PLAYERS;2;",
					name = "Custom Game",
					itemHelpRecord = "CUSTOM GAME",
					fullOnly = true
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Play Online",
					name = "Back"
				}
			}
		},
		{
			"Online Game Message",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The message and detail rows are retitled through SetMessage. Only the
					// Text-action detail row is refreshed on screen immediately. Cancel ends the
					// online session and loads the menu named in its actionParam.
					actionParam = string.Empty,
					name = "Play Online"
				},
				new MenuItemData
				{
					action = MenuItemActions.Update,
					actionParam = string.Empty,
					name = "MESSAGE",
					itemDictionary = "ONLINE_GAME_MESSAGE"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					actionParam = string.Empty,
					name = "DetailInfo",
					itemDictionary = "ONLINE_GAME_DETAIL"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					actionParam = string.Empty,
					name = string.Empty,
					itemDictionary = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					actionParam = string.Empty,
					name = string.Empty,
					itemDictionary = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					actionParam = string.Empty,
					name = string.Empty,
					itemDictionary = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					actionParam = string.Empty,
					name = string.Empty,
					itemDictionary = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					actionParam = string.Empty,
					name = string.Empty,
					itemDictionary = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.CancelServer,
					actionParam = "Play Online",
					name = "Cancel"
				}
			}
		},
		{
			"Setup Server",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// Reached from Custom Game only when the generated mode is online; it edits
					// the same keys as the hosting menu.
					actionParam = string.Empty,
					name = "Setup Server"
				},
				new MenuItemData
				{
					action = MenuItemActions.Switch,
					actionParam = PRIVATE_SERVER,
					name = "Private Server",
					itemHelpRecord = "PRIVATE SERVER"
				},
				new MenuItemData
				{
					action = MenuItemActions.Type,
					actionParam = "SERVER_NAME;MyServer",
					name = "Server Name",
					itemHelpRecord = "SERVER NAME"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Custom Game",
					name = "Back"
				}
			}
		},
		{
			"Disconnected",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					actionParam = string.Empty,
					name = "Disconnected"
				},
				new MenuItemData
				{
					actionParam = string.Empty,
					name = "MESSAGE",
					itemDictionary = "DISCONNECT_REASON"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"Progress",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// UpdateMenu names the last two service rows from PlayerStats and disables
					// them when a name is empty. Statistics and Achievements both open Paged Text
					// with OpenMenuBackReg, after MenuAction has built the pages.
					actionParam = string.Empty,
					name = "Progress"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenuBackReg,
					actionParam = "Paged Text",
					name = "Statistics"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenuBackReg,
					actionParam = "Paged Text",
					name = "Achievements"
				},
				new MenuItemData
				{
					action = MenuItemActions.Disable,
					actionParam = "Perks",
					name = "Perks"
				},
				new MenuItemData
				{
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenLeaderboards,
					name = string.Empty,
					itemDictionary = "OPEN LEADERBOARDS"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenAchievements,
					name = string.Empty,
					itemDictionary = "OPEN ACHIEVEMENTS"
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"Paged Text",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// The heading becomes Statistics or Achievements. PAGE TEXT is retitled with
					// the current page, the Disable rows keep stripes free below it, and PAGE
					// SLIDER's range is rewritten for each page set. Back uses the previousMenus
					// entry that Progress registered.
					action = MenuItemActions.AutoHeading,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = "Paged Text",
					itemDictionary = "PAGE TEXT"
				},
				new MenuItemData
				{
					action = MenuItemActions.Disable,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Disable,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Disable,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Disable,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Disable,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Disable,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Slider,
					actionParam = PAGE_SLIDER,
					name = "Page",
					itemDictionary = "PAGE SLIDER"
				},
				new MenuItemData
				{
					action = MenuItemActions.Back,
					name = "Back"
				}
			}
		},
		{
			"Purchase",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					// UpdateMenu sets BUY NOW's label from PurchaseManager.buyText. While that
					// label contains "Processing", MenuAction ignores further clicks on it.
					actionParam = string.Empty,
					name = "Unlock Full Version"
				},
				new MenuItemData
				{
					action = MenuItemActions.Purchase,
					actionParam = string.Empty,
					name = "Buy now!",
					itemDictionary = "BUY NOW"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = "This functionality is available only in the full version. You need to purchase the game to unlock all features. Purchasing unlocks following:\n^cFF0F- 3 extra unique themes (Fantasy, Sci-fi, Simple)\n^c0F0F- Custom Game mode\n^c0FFF- All special game modes\n^cF06F- No Ads!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Cancel"
				}
			}
		},
		{
			"Purchase Complete",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					actionParam = string.Empty,
					name = "Unlock Full Version"
				},
				new MenuItemData
				{
					actionParam = string.Empty,
					name = "Complete!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = "Thank you for your purchase, you made the authors slightly less poor! :) Enjoy the new features and themes!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		},
		{
			"Purchase Failed",
			new List<MenuItemData>
			{
				new MenuItemData
				{
					actionParam = string.Empty,
					name = "Unlock Full Version"
				},
				new MenuItemData
				{
					actionParam = string.Empty,
					name = "Failed!"
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = "The purchase couldn't be completed. Please make sure you are connected to the internet and that your account can make purchases and try again."
				},
				new MenuItemData
				{
					action = MenuItemActions.Text,
					name = string.Empty
				},
				new MenuItemData
				{
					action = MenuItemActions.OpenMenu,
					actionParam = "Main Menu",
					name = "Back"
				}
			}
		}
	};

	/// <summary>
	/// Returns the cached value, falls back to PlayerPrefs, and only then uses def. A def passed
	/// here is not stored.
	/// </summary>
	public static int ReadVar(string name, int def)
	{
		if (menuVariables.ContainsKey(name))
		{
			return menuVariables[name];
		}
		return PlayerPrefs.GetInt(name, def);
	}

	/// <summary>
	/// Applies the setting's side effect, then updates the cache and persists the value. Keys
	/// without a case, such as game rules and PAGE, are stored without side effects.
	/// </summary>
	public static void WriteVar(string name, int val)
	{
		switch (name)
		{
		case "CAMERA_MOV":
			// Percent to fraction: the default 100 gives 1, 80 gives 0.8.
			cameraMov = val / 100f;
			break;
		case "MUSIC_VOL":
			SoundEffect.MusicVolume = val / 100f;
			break;
		case "SOUND_VOL":
			SoundEffect.SoundVolume = val / 100f;
			break;
		case "FLIP_SPEED":
			// FLIP_SPEED 0 gives 1, 50 gives 2.5 and 100 gives 4.
			FlipSpeed = Mathf.Lerp(1f, 4f, val / 100f);
			break;
		case "SHADOWS":
			// Only 1 turns on soft shadows; any other value turns them off.
			thisobj.sceneLight.shadows = ((val != 1) ? LightShadows.None : LightShadows.Soft);
			break;
		case "DECORATIONS":
			Decorations = val == 1;
			// The flag is set before the toggle call.
			Environment.ToggleDecorations();
			break;
		case "CARD_SELECT_SOUND":
			CardSelectSound = val == 1;
			break;
		case "MOTION_BLUR":
			MotionBlur = val == 1;
			break;
		}
		if (menuVariables.ContainsKey(name))
		{
			menuVariables[name] = val;
		}
		else
		{
			menuVariables.Add(name, val);
		}
		// Every write reaches PlayerPrefs, including per-game keys written by presets, so they
		// persist between sessions.
		PlayerPrefs.SetInt(name, val);
	}

	/// <summary>
	/// Same lookup order as ReadVar, over menuStrings.
	/// </summary>
	public static string ReadStr(string name, string def)
	{
		if (menuStrings.ContainsKey(name))
		{
			return menuStrings[name];
		}
		return PlayerPrefs.GetString(name, def);
	}

	public static void WriteStr(string name, string val)
	{
		if (!menuStrings.ContainsKey(name))
		{
			menuStrings.Add(name, val);
		}
		else
		{
			menuStrings[name] = val;
		}
		PlayerPrefs.SetString(name, val);
	}

	/// <summary>
	/// Renames the row registered under name, which must exist in menuItems. Only Text and Purchase
	/// rows are redrawn at once; other rows show the new text at the next LoadMenu.
	/// </summary>
	public void SetMessage(string name, string message)
	{
		menuItems[name].name = message;
		if (menuItems[name].action != MenuItemActions.Text && menuItems[name].action != MenuItemActions.Purchase)
		{
			return;
		}
		foreach (MenuItemObject currentItem in currentItems)
		{
			if (currentItem.itemData.itemDictionary == name)
			{
				currentItem.UpdateText();
			}
		}
	}

	/// <summary>
	/// Each setting is read, from storage or its default, and written back so that WriteVar applies
	/// its side effect at launch. Music defaults to 75, sound and camera movement to 100, and flip
	/// speed to 0. Shadows and motion blur default off on phones. This needs Awake's padding and
	/// triggers in place before Main Menu loads.
	/// </summary>
	private void Start()
	{
		WriteVar("SOUND_VOL", ReadVar("SOUND_VOL", 100));
		WriteVar("MUSIC_VOL", ReadVar("MUSIC_VOL", 75));
		WriteVar("CAMERA_MOV", ReadVar("CAMERA_MOV", 100));
		WriteVar("SHADOWS", ReadVar("SHADOWS", isMobile ? 0 : 1));
		WriteVar("DECORATIONS", ReadVar("DECORATIONS", 1));
		WriteVar("CARD_SELECT_SOUND", ReadVar("CARD_SELECT_SOUND", 1));
		WriteVar("MOTION_BLUR", ReadVar("MOTION_BLUR", isMobile ? 0 : 1));
		WriteVar("FLIP_SPEED", ReadVar("FLIP_SPEED", 0));
		LoadMenu("Main Menu");
	}

	/// <summary>
	/// Sets up the stripes, triggers and menu tables. menuStrings is created here, before Start
	/// writes any settings.
	/// </summary>
	private void Awake()
	{
		thisobj = this;
		Achievements.Init();
		menuStripes = GetComponent<MenuStripes>();
		currentItems = new List<MenuItemObject>();
		menuStrings = new Dictionary<string, string>();
		// Narrower screens get more stripes so the rows keep their proportions. stripeScale is 1
		// at an aspect ratio of 1.6 or wider. At 4:3 (1.333) it is 1.2, so 12 stripes would become
		// ceil(14.4) = 15.
		float stripeScale = Mathf.Max(1f, 1.6f / ((float)Screen.width / Screen.height));
		menuStripes.stripenum = Mathf.CeilToInt(menuStripes.stripenum * stripeScale);
		// The count is forced even, so 15 becomes 14. base_yoff is then a half-integer and the
		// stripes sit symmetrically about the camera centre.
		if ((menuStripes.stripenum & 1) == 1)
		{
			menuStripes.stripenum--;
		}
		// Half the stripe count, so the orthographic HUD camera is exactly one unit tall per
		// stripe.
		HUDcam.orthographicSize = menuStripes.stripenum / 2f;
		menuStripes.base_yoff = menuStripes.stripenum / 2f - 0.5f;
		menuTriggers = new List<GameObject>();
		for (int i = 0; i < menuStripes.stripenum; i++)
		{
			GameObject trigger = (GameObject)Instantiate(menuSelect_prefab);
			trigger.transform.parent = transform;
			// With 14 stripes base_yoff is 6.5, so trigger 0 sits at y 6.5 and trigger 13 at y
			// -6.5. Each trigger's id is its stripe index from the top.
			trigger.transform.localPosition = Vector3.down * (i - menuStripes.base_yoff);
			TriggerEventSource triggerSource = trigger.GetComponent<TriggerEventSource>();
			triggerSource.id = i;
			triggerSource.TriggerMouseButtonUp += MenuItemClicked;
			triggerSource.TriggerMouseOver += MenuItemHover;
			menuTriggers.Add(trigger);
		}
		// The dictionary skips rows without a key, so the filler rows added next never enter it.
		// Padding must finish before Start's first LoadMenu.
		BuildMenuItemDict();
		PadMenuData(menuStripes.stripenum);
	}

	/// <summary>
	/// Moves the highlight to row id if it is clickable. Mouse events (non-null sender) count only
	/// after the cursor has moved, so a resting pointer does not override keyboard navigation;
	/// HighlightItem passes null to bypass that check.
	/// </summary>
	private void MenuItemHover(object sender, int id)
	{
		if (!CursorObject.CursorMoved && sender != null)
		{
			return;
		}
		if (highlightedId == id)
		{
			return;
		}
		if (!ClickableMenuItem(currentItems[id].itemData.action))
		{
			return;
		}
		menuStripes.ResetStripeHighlights();
		highlightedId = id;
		// The stripe at offset -id is highlighted after all highlights are reset, so only one
		// stripe is lit.
		menuStripes.SetStripeHighlight(menuStripes.GetStripe(-id), true);
		if (!menuItemSupressSound)
		{
			SoundEffect.PlayHighlight(1.1f);
		}
		// Only the first highlight after a load is silenced.
		menuItemSupressSound = false;
	}

	private void MenuItemClicked(object sender, int id)
	{
		// A click in the leftmost tenth of the viewport counts as a help request.
		MenuItemClicked(id, HUDcam.ScreenToViewportPoint(Input.mousePosition).x < 0.1f);
	}

	private void MenuItemClicked(int id, bool help)
	{
		// The cooldown is set before the index check, so even an out-of-range click blocks further
		// clicks for 0.2 seconds.
		if (clickCooloff > 0f)
		{
			return;
		}
		clickCooloff = 0.2f;
		if (id >= currentItems.Count)
		{
			return;
		}
		MenuItemObject menuItemObject = currentItems[id];
		if (!help)
		{
			menuItemObject.Clicked();
			MenuAction(menuItemObject.itemData);
			return;
		}
		// Rows without a help record ignore help requests.
		if (menuItemObject.itemData.itemHelpRecord == null)
		{
			return;
		}
		// Builds a temporary page exactly stripenum rows tall: a copy of the row as heading, its
		// help text, empty Text fillers, and Back. Being the full height, it needs no padding. The
		// copy omits itemHelpRecord, so asking for help on the heading does nothing.
		List<MenuItemData> helpPage = new List<MenuItemData>();
		helpPage.Add(new MenuItemData
		{
			name = menuItemObject.itemData.name,
			itemDictionary = menuItemObject.itemData.itemDictionary,
			actionParam = menuItemObject.itemData.actionParam,
			action = menuItemObject.itemData.action,
			fullOnly = menuItemObject.itemData.fullOnly
		});
		// The row's help record must be a key in HelpText.menuHelp.
		helpPage.Add(new MenuItemData
		{
			action = MenuItemActions.Text,
			name = HelpText.menuHelp[menuItemObject.itemData.itemHelpRecord]
		});
		for (int i = 2; i < menuStripes.stripenum - 1; i++)
		{
			helpPage.Add(new MenuItemData
			{
				action = MenuItemActions.Text,
				name = string.Empty
			});
		}
		// currentMenu is not changed by loading a list, so Back reopens the menu the help was
		// asked from.
		helpPage.Add(new MenuItemData
		{
			action = MenuItemActions.OpenMenu,
			actionParam = currentMenu,
			name = "Back"
		});
		LoadMenu(helpPage);
		SoundEffect.PlayPowerFind(1f);
	}

	/// <summary>
	/// Writes each key;value pair through WriteVar. A trailing ';' leaves an empty last element
	/// that the loop bound skips; for example, DEFAULT_AI_DIFFICULTY splits into 9 parts and writes
	/// 4 pairs. A non-numeric value makes int.Parse throw.
	/// </summary>
	private void ParseVariables(string source)
	{
		if (source == null || source == string.Empty)
		{
			return;
		}
		string[] pairs = source.Split(';');
		for (int i = 0; i < pairs.Length - 1; i += 2)
		{
			WriteVar(pairs[i], int.Parse(pairs[i + 1]));
		}
	}

	/// <summary>
	/// The pause is cleared only after a 0.75-second delay following the menu's hide.
	/// </summary>
	private IEnumerator ResumeGame()
	{
		yield return new WaitForSeconds(0.75f);
		gameManager.Paused = false;
	}

	/// <summary>
	/// Rewrites every OpenMenu row of Player Type for one seat. Each row's name gets the seat
	/// prefix, and its actionParam returns to returnToMenu after storing that row's type index.
	/// </summary>
	private void UpdatePlayerTypeMenu(int playerID, string returnToMenu)
	{
		// The original names must be cached before the first rename, or later calls would stack
		// prefixes onto already prefixed names.
		if (playerTypeItems == null)
		{
			playerTypeItems = new List<string>();
			foreach (MenuItemData item in menuData["Player Type"])
			{
				if (item.action == MenuItemActions.OpenMenu)
				{
					playerTypeItems.Add(item.name);
				}
			}
		}
		List<MenuItemData> list = menuData["Player Type"];
		int typeIndex = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].action == MenuItemActions.OpenMenu)
			{
				list[i].name = "Player " + (playerID + 1) + ": " + playerTypeItems[typeIndex];
				// For playerID 1 choosing Online this gives "Custom Players;1PLAYER_TYPE;2";
				// LoadMenu writes the type and goes back.
				list[i].actionParam = returnToMenu + ";" + playerID + "PLAYER_TYPE;" + typeIndex++;
			}
		}
	}

	/// <summary>
	/// Refreshes a menu's dynamic rows before display. It returns false only when Theme has
	/// redirected to Download Required, which tells LoadMenu to stop.
	/// </summary>
	private bool UpdateMenu(string menuName)
	{
		switch (menuName)
		{
		case "Main Menu":
		{
			MenuItemData unlockItem = menuItems["REMOVE_ADS"];
			if (PurchaseManager.Full)
			{
				unlockItem.action = MenuItemActions.Nothing;
				unlockItem.name = string.Empty;
			}
			break;
		}
		case "Custom Players":
			// The cache of type names is filled here if no player row has been clicked yet. The
			// empty return target is replaced when a player row is later clicked.
			if (playerTypeItems == null)
			{
				UpdatePlayerTypeMenu(0, string.Empty);
			}
			for (int i = 0; i < 4; i++)
			{
				// The stored type indexes the cached names, so values must stay within 0 to 3.
				menuItems[i + "PLAYER_TYPE"].name = "Player " + (i + 1) + ": " + playerTypeItems[ReadVar(i + "PLAYER_TYPE", 0)];
			}
			for (int i = 0; i < 4; i++)
			{
				// Skill sliders are enabled only for seats whose type is CPU (1).
				menuItems["CPU" + (i + 1) + "SKILL"].action = ReadVar(i + "PLAYER_TYPE", 0) == 1 ? MenuItemActions.Slider : MenuItemActions.Disable;
			}
			break;
		case "Custom Game":
		{
			// A full GameMode is built only to test whether it is online.
			GameMode gameMode = GenerateGameMode();
			menuItems["CUSTOM_GAME_SERVER"].action = gameMode.OnlineGame ? MenuItemActions.OpenMenu : MenuItemActions.Disable;
			break;
		}
		case "Theme":
		{
			// If the selected themes are not available, the download prompt is shown instead.
			if (!ThemeManager.thisobj.UpdateTheme())
			{
				LoadMenu("Download Required");
				return false;
			}
			ThemeManager.Themes cardTheme = (ThemeManager.Themes)ReadVar("CARD_THEME", 0);
			ThemeManager.Themes soundTheme = (ThemeManager.Themes)ReadVar("SOUND_THEME", 0);
			ThemeManager.Themes envTheme = (ThemeManager.Themes)ReadVar("ENV_THEME", 0);
			menuItems["CARDS_THEME"].name = "Cards: " + ThemeName(cardTheme);
			menuItems["SOUND_THEME"].name = "Sound: " + ThemeName(soundTheme);
			menuItems["ENV_THEME"].name = "Scene: " + ThemeName(envTheme);
			// The global label names a theme only when all three selections are equal.
			if (cardTheme != soundTheme || cardTheme != envTheme || soundTheme != envTheme)
			{
				menuItems["GLOBAL_THEME"].name = "Global: (Custom)";
			}
			else
			{
				menuItems["GLOBAL_THEME"].name = "Global: " + ThemeName(cardTheme);
			}
			break;
		}
		case "Downloading":
			ThemeManager.thisobj.DownloadTheme();
			break;
		case "Progress":
		{
			// An empty service name disables the row so it cannot be clicked.
			string serviceName = PlayerStats.LeaderboardsName();
			menuItems["OPEN LEADERBOARDS"].name = serviceName;
			menuItems["OPEN LEADERBOARDS"].action = string.IsNullOrEmpty(serviceName) ? MenuItemActions.Disable : MenuItemActions.OpenLeaderboards;
			serviceName = PlayerStats.AchievementsName();
			menuItems["OPEN ACHIEVEMENTS"].name = serviceName;
			menuItems["OPEN ACHIEVEMENTS"].action = string.IsNullOrEmpty(serviceName) ? MenuItemActions.Disable : MenuItemActions.OpenAchievements;
			break;
		}
		case "Purchase":
			menuItems["BUY NOW"].name = PurchaseManager.buyText;
			break;
		}
		return true;
	}

	/// <summary>
	/// Values outside the four named themes show "???".
	/// </summary>
	private string ThemeName(ThemeManager.Themes theme)
	{
		switch (theme)
		{
		case ThemeManager.Themes.Tropic:
			return THEME_TROP;
		case ThemeManager.Themes.Fantasy:
			return THEME_FANT;
		case ThemeManager.Themes.SciFi:
			return THEME_SCIF;
		case ThemeManager.Themes.Simple:
			return THEME_SIMP;
		default:
			return "???";
		}
	}

	/// <summary>
	/// Hides the menu and loads Empty to clear the rows. A paused game resumes after a delay and
	/// ignores gameMode and seed; otherwise the game manager starts the given mode.
	/// </summary>
	public void StartGame(GameMode gameMode, int? seed = null)
	{
		ActivateMenu(false);
		LoadMenu("Empty");
		if (gameManager.Paused)
		{
			StartCoroutine(ResumeGame());
			return;
		}
		gameManager.Init(gameMode, seed);
	}

	/// <summary>
	/// Runs a clicked row in three passes: key-based actions, name-based page setup, then the
	/// action itself. Pages and the Player Type menu are therefore prepared before the action opens
	/// them.
	/// </summary>
	private void MenuAction(MenuItemData menuItem)
	{
		// The gate comes before everything else, so a locked row never performs its action.
		if (menuItem.fullOnly && !PurchaseManager.Full)
		{
			SoundEffect.PlayPowerDown(1.2f);
			LoadMenu("Purchase");
			return;
		}
		switch (menuItem.itemDictionary)
		{
		// Returns early because this row has no actionParam to load.
		case "OPEN WEB":
			Application.OpenURL("http://game-site.example");
			return;
		case "0PLAYER_TYPE":
		case "1PLAYER_TYPE":
		case "2PLAYER_TYPE":
		case "3PLAYER_TYPE":
		{
			// The key's first character is the seat digit, for example "2PLAYER_TYPE" gives seat
			// 2.
			int playerID = int.Parse(menuItem.itemDictionary[0] + string.Empty);
			UpdatePlayerTypeMenu(playerID, "Custom Players");
			break;
		}
		}
		switch (menuItem.name)
		{
		case "Achievements":
			SetupPagedText(GenAchievements());
			break;
		case "Statistics":
			SetupPagedText(GenStats());
			break;
		}
		switch (menuItem.action)
		{
		case MenuItemActions.ExitGame:
			Application.Quit();
			break;
		case MenuItemActions.JoinOnline:
			// The message menu is loaded before joining, so its rows exist when status text
			// arrives.
			LoadMenu("Online Game Message");
			if (menuItem.actionParam == "PRIVATE")
			{
				OnlineGame.JoinNetworkGame(ReadStr("JOIN_SERVER", "ServerName"));
			}
			else
			{
				OnlineGame.JoinNetworkGame((string)null);
			}
			break;
		case MenuItemActions.CancelServer:
			OnlineGame.EndGame();
			SoundEffect.PlayMenuBack(1f);
			LoadMenu(menuItem.actionParam);
			break;
		case MenuItemActions.OpenLeaderboards:
			PlayerStats.OpenLeaderboards();
			break;
		case MenuItemActions.OpenAchievements:
			PlayerStats.OpenAchievements();
			break;
		case MenuItemActions.Purchase:
			if (!menuItems["BUY NOW"].name.Contains("Processing"))
			{
				PurchaseManager.InitiatePurchase();
			}
			break;
		// Rows named Back get the back sound; preset rows get the confirm sound.
		case MenuItemActions.Back:
			if (menuItem.name == "Back")
			{
				SoundEffect.PlayMenuBack(1f);
			}
			else
			{
				SoundEffect.PlayMenuConfirm(1f);
			}
			ParseVariables(menuItem.actionParam);
			// Requires the current menu to have been opened through OpenMenuBackReg, because the
			// dictionary indexer has no fallback.
			LoadMenu(previousMenus[currentMenu], menuItem);
			break;
		case MenuItemActions.OpenMenu:
		case MenuItemActions.OpenMenuBackReg:
			// Passing the item lets LoadMenu register back targets and set AutoHeading names.
			LoadMenu(menuItem.actionParam, menuItem);
			if (menuItem.name == "Back")
			{
				SoundEffect.PlayMenuBack(1f);
			}
			else
			{
				SoundEffect.PlayMenuConfirm(1f);
			}
			break;
		case MenuItemActions.EndGame:
			SoundEffect.PlayMenuConfirm(0.8f);
			// Colors are randomized before the game ends and Main Menu loads.
			ColorManager.Colors.Randomize();
			gameManager.EndGame();
			LoadMenu("Main Menu");
			StripeMessage.Hide();
			break;
		case MenuItemActions.StartGame:
		{
			SoundEffect.PlayMenuConfirm(1.2f);
			// Writes any preset on the Start row first, such as LOCAL_VS_3ONLINE for online
			// hosting.
			ParseVariables(menuItem.actionParam);
			if (gameManager.Paused)
			{
				StartGame(null);
				break;
			}
			GameMode gameMode = GenerateGameMode();
			if (gameMode.IsInvalid)
			{
				SoundEffect.PlayMismatch(1.2f);
			}
			else if (gameMode.TotalCards > 100 && currentMenu != "Over 100 cards")
			{
				// The caution's Back row is pointed at this menu. Its Start Game Anyway row
				// returns here with currentMenu already set to Over 100 cards, which skips this
				// branch.
				menuItems["CAUTION_BACK"].actionParam = currentMenu;
				LoadMenu("Over 100 cards");
			}
			else if (gameMode.OnlineGame)
			{
				// The heading holds the name of the hosting entry that opened the menu, so its
				// text selects between the two hosting calls.
				if (menuItems["START ONLINE GAME"].name.Contains("Facebook"))
				{
					// The last argument is true when the PRIVATE_SERVER switch is 0.
					OnlineGame.StartFacebookGame(gameMode, ReadStr("SERVER_NAME", string.Empty), ReadVar("PRIVATE_SERVER", 0) == 0);
				}
				else
				{
					LoadMenu("Online Game Message");
					OnlineGame.StartNetworkGame(gameMode, ReadStr("SERVER_NAME", string.Empty), ReadVar("PRIVATE_SERVER", 0) == 0, string.Empty);
				}
			}
			else
			{
				StartGame(gameMode);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Builds a GameMode from stored variables, with a default for each missing key. The offsets
	/// map slider values to counts: SAME_CARDS 0 means 2 cards per group, CARD_PAIRS 0 means 2
	/// groups, PLAYERS 0 means 2 seats and TIME_LIMIT 0 means 10 seconds.
	/// </summary>
	public GameMode GenerateGameMode()
	{
		GameMode gameMode = new GameMode();
		gameMode.CardsInPair = ReadVar("SAME_CARDS", 0) + 2;
		gameMode.TotalPairs = 2 + ReadVar("CARD_PAIRS", 14);
		gameMode.MixedCardsInPair = ReadVar("MIX_MANY_CARDS", 0) == 1;
		gameMode.ContinueAfterSuccess = true;
		if (ReadVar("TIME_LIMIT_ENABLED", 1) == 1)
		{
			// With the time limit switched off, SecondsToMove is 0.
			gameMode.SecondsToMove = 10 + ReadVar("TIME_LIMIT", 20);
		}
		else
		{
			gameMode.SecondsToMove = 0;
		}
		gameMode.PowerUps = gameMode.PowerDowns = ReadVar("POWER_UPS_DOWNS", 1) == 1;
		// With TIME_ATTACK never written, the default of 1 turns time attack on.
		gameMode.TimeAttack = ReadVar("TIME_ATTACK", 1) == 1;
		gameMode.Players = new List<PlayerMode>();
		// Time attack uses one seat. Otherwise PLAYERS 2 gives 4 seats, and seats typed Off are
		// skipped, so Players can be shorter than the seat count.
		int seats = gameMode.TimeAttack ? 1 : ReadVar("PLAYERS", 1) + 2;
		int localNumber = 1;
		int netNumber = 1;
		for (int i = 0; i < seats; i++)
		{
			PlayerMode playerMode = new PlayerMode();
			int playerType = ReadVar(i + "PLAYER_TYPE", 0);
			if (playerType == 3)
			{
				continue;
			}
			if (playerType == 2)
			{
				playerMode.name = "Net " + netNumber++;
				playerMode.network = true;
			}
			else if (playerType == 1)
			{
				// Difficulty 49 becomes 0.49 for the AI config and the label "CPU 50".
				playerMode.ai = AI_Difficulty.GenAI_config(ReadVar(i + "AI_DIFFICULTY", 49) / 100f, gameMode.CardsInPair);
				playerMode.name = "CPU " + (ReadVar(i + "AI_DIFFICULTY", 49) + 1);
			}
			else
			{
				// Local players are numbered by their own counter, not by seat: the first takes
				// NICKNAME (or "Player" when blank) and later ones become "Player 2", "Player 3"
				// and so on.
				if (localNumber == 1)
				{
					playerMode.name = ReadStr("NICKNAME", "Player");
					if (playerMode.name.Trim().Length == 0)
					{
						playerMode.name = "Player";
					}
				}
				else
				{
					playerMode.name = "Player " + localNumber;
				}
				localNumber++;
			}
			gameMode.Players.Add(playerMode);
		}
		return gameMode;
	}

	/// <summary>
	/// Stripes and triggers are switched together, so a hidden menu cannot receive clicks.
	/// </summary>
	public void ActivateMenu(bool active)
	{
		menuStripes.hideStripes = !active;
		foreach (GameObject menuTrigger in menuTriggers)
		{
			menuTrigger.SetActive(active);
		}
	}

	/// <summary>
	/// name is the menu name optionally followed by key;value pairs, which are written before the
	/// menu's rows are refreshed. For example, "Theme;CARD_THEME;1" stores CARD_THEME 1 and then
	/// opens Theme.
	/// </summary>
	public void LoadMenu(string name, MenuItemData item = null)
	{
		string[] parts = name.Split(';');
		name = parts[0];
		for (int i = 1; i < parts.Length - 1; i += 2)
		{
			WriteVar(parts[i], int.Parse(parts[i + 1]));
		}
		// Back targets are registered only for OpenMenuBackReg items, and only once a menu has
		// been shown. Removing first lets a later registration replace an older one.
		if (currentMenu != null && item != null && item.action == MenuItemActions.OpenMenuBackReg)
		{
			previousMenus.Remove(name);
			previousMenus.Add(name, currentMenu);
		}
		// currentMenu is set before UpdateMenu, so a redirect inside UpdateMenu leaves the
		// redirected menu as current.
		currentMenu = name;
		if (!UpdateMenu(name))
		{
			return;
		}
		List<MenuItemData> list = menuData[name];
		// Headings are renamed only when going forward, so returning by Back keeps the title they
		// had.
		if (item != null && item.name != "Back")
		{
			foreach (MenuItemData row in list)
			{
				if (row.action == MenuItemActions.AutoHeading)
				{
					row.name = item.name;
				}
			}
		}
		LoadMenu(list);
	}

	/// <summary>
	/// Rebuilds the rows for a menu list. firstNamed is the index of the first named row, the
	/// heading in padded menus.
	/// </summary>
	public void LoadMenu(List<MenuItemData> items)
	{
		int? keptIndex = null;
		MenuItemObject keptItem = null;
		float keptOffset = 0f;
		// In a 14-stripe layout Main Menu is padded with 2 rows first, so firstNamed is 2.
		int firstNamed = 0;
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].name != string.Empty)
			{
				firstNamed = i;
				break;
			}
		}
		// Looks for the first new row whose name matches a live row. That object is kept and
		// slides into its new role instead of fading out.
		bool found = false;
		for (int j = 0; j < items.Count && !found; j++)
		{
			for (int k = 0; k < currentItems.Count; k++)
			{
				if (currentItems[k].itemData.name == items[j].name && items[j].name != string.Empty)
				{
					menuStripes.ResetStripeColors();
					// Example with 14 stripes: clicking New Game, row 3 of Main Menu, opens New
					// Game, whose heading is also row 3. j - k is then 0, so nothing scrolls,
					// stripe -3 takes the heading colour and the clicked row becomes the heading.
					// In Pause, End Game is row 7 while its confirmation heading is row 5, so
					// targetyoff moves by -2.
					menuStripes.SetStripeColor(menuStripes.GetStripe(j - k - firstNamed), ColorManager.Colors.MenuStripeA);
					menuStripes.targetyoff += j - k;
					keptIndex = k;
					keptItem = currentItems[k];
					// Row i is placed at -(i - keptOffset), so row j lands exactly at the kept
					// row's current height and the other rows line up around it.
					keptOffset = keptItem.transform.localPosition.y + j;
					found = true;
					break;
				}
			}
		}
		// Without a match, the new heading's stripe is coloured and rows fade in fresh.
		if (keptItem == null)
		{
			if (name != "Empty")
			{
				menuStripes.targetyoff = 0f;
			}
			menuStripes.ResetStripeColors();
			menuStripes.SetStripeColor(menuStripes.GetStripe(-firstNamed), ColorManager.Colors.MenuStripeA);
		}
		// Every other old row disappears; the kept one is reused below.
		for (int i = 0; i < currentItems.Count; i++)
		{
			if (i != keptIndex)
			{
				currentItems[i].Disappear();
			}
		}
		currentItems.Clear();
		for (int i = 0; i < items.Count; i++)
		{
			// Every new row with the kept row's name takes that same object.
			bool reused = keptItem != null && items[i].name == keptItem.itemData.name;
			MenuItemObject row;
			if (reused)
			{
				row = keptItem;
			}
			else
			{
				// Sliders and Text rows get their own prefabs; all other actions use the generic
				// row.
				GameObject prefab = items[i].action == MenuItemActions.Slider ? menuSliderItem_prefab : items[i].action == MenuItemActions.Text ? menuTextItem_prefab : menuItem_prefab;
				row = ((GameObject)Instantiate(prefab)).GetComponent<MenuItemObject>();
			}
			// Disabled and Text rows are drawn on disabled-coloured stripes.
			if (items[i].action == MenuItemActions.Disable)
			{
				menuStripes.SetStripeColor(menuStripes.GetStripe(-i), ColorManager.Colors.DisabledColor);
			}
			if (items[i].action == MenuItemActions.Text)
			{
				menuStripes.SetStripeColor(menuStripes.GetStripe(-i), ColorManager.Colors.DisabledColor);
			}
			row.transform.parent = itemParent;
			row.transform.localPosition = Vector3.down * (i - keptOffset);
			row.Init(items[i]);
			if (!reused)
			{
				// New rows fade in from the direction opposite the sign of their stripe's x scale.
				row.FadeDir = -Mathf.Sign(menuStripes.GetStripe(i).transform.localScale.x);
				row.FadeIn();
			}
			currentItems.Add(row);
		}
		// Resetting to -1 makes HighlightItem(1) start searching at row 0, so the first clickable
		// row is selected silently.
		highlightedId = -1;
		menuItemSupressSound = true;
		HighlightItem(1);
	}

	/// <summary>
	/// Runs timers, the loading screen, page changes and layout on every frame. Menu input is
	/// handled only while the menu is shown and no text field is being typed into.
	/// </summary>
	private void Update()
	{
		clickCooloff -= Time.deltaTime;
		// Clamped so the cooldown never goes negative.
		clickCooloff = Mathf.Clamp01(clickCooloff);
		frameNum++;
		if (frameNum == 30)
		{
			Loading = false;
		}
		loadingScreen.SetActive(Loading);
		// Polling PAGE turns a slider change into a page switch, since the slider writes only the
		// variable.
		int page = ReadVar("PAGE", 0);
		if (lastPage != page)
		{
			OpenPage(page);
			lastPage = page;
		}
		// The item parent follows the stripes' scroll offset and sits one unit toward the camera.
		itemParent.transform.localPosition = Vector3.up * (menuStripes.base_yoff - menuStripes.yoffset) - Vector3.forward;
		helpIconX = HUDcam.ViewportToWorldPoint(Vector3.zero).x + 0.5f;
		quitIconPos = new Vector2(HUDcam.ViewportToWorldPoint(Vector3.right).x - 0.5f, HUDcam.ViewportToWorldPoint(Vector3.up).y - 1f);
		if (!MenuShown || MenuItemObject.TypingActive)
		{
			return;
		}
		if (InputManager.KeyPressed(InputManager.InputKeys.Down))
		{
			HighlightItem(1);
		}
		if (InputManager.KeyPressed(InputManager.InputKeys.Up))
		{
			HighlightItem(-1);
		}
		if (InputManager.KeyPressed(InputManager.InputKeys.Action))
		{
			MenuItemClicked(highlightedId, false);
		}
		if (InputManager.KeyPressed(InputManager.InputKeys.Help))
		{
			MenuItemClicked(highlightedId, true);
		}
		// Back triggers the last clickable row, which is the Back or Cancel row in these menus.
		if (InputManager.KeyPressed(InputManager.InputKeys.Back))
		{
			for (int i = currentItems.Count - 1; i >= 0; i--)
			{
				if (ClickableMenuItem(currentItems[i].itemData.action))
				{
					MenuItemClicked(i, false);
					break;
				}
			}
		}
		// At full deflection the axis adds 20 units per second, giving about 20 slider steps per
		// second. The fractional remainder carries over, and releasing the axis discards it.
		sliderMove += InputManager.GetAxis(InputManager.InputAxes.Horizontal) * Time.deltaTime * 20f;
		if (InputManager.GetAxis(InputManager.InputAxes.Horizontal) == 0f)
		{
			sliderMove = 0f;
		}
		if (Mathf.Abs(sliderMove) > 1f)
		{
			SliderItem((int)sliderMove);
			sliderMove -= (int)sliderMove;
		}
	}

	/// <summary>
	/// Does nothing until SetupPagedText has built pages. Otherwise page must index an existing
	/// page.
	/// </summary>
	private void OpenPage(int page)
	{
		if (pages == null)
		{
			return;
		}
		SetMessage("PAGE TEXT", pages[page]);
	}

	/// <summary>
	/// The page count is put into the PAGE slider's descriptor, then the page is reset to 0 and
	/// shown.
	/// </summary>
	private void SetupPagedText(List<string> lines)
	{
		pages = PageText(lines);
		int count = pages.Count;
		menuItems["PAGE SLIDER"].actionParam = "PAGE;" + count + ";0;1;1";
		WriteVar("PAGE", 0);
		OpenPage(0);
	}

	/// <summary>
	/// Groups lines into pages of 13. The list must not be empty, because the last element is read
	/// first.
	/// </summary>
	private List<string> PageText(List<string> lines)
	{
		List<string> pages = new List<string>();
		StringBuilder page = new StringBuilder();
		string lastLine = lines[lines.Count - 1];
		int pageLines = 0;
		foreach (string line in lines)
		{
			page.AppendLine(line);
			// A page also closes at any line equal to the last line's text. The 13 stats lines
			// therefore make exactly one page, the 13th line meeting both tests.
			if (++pageLines == 13 || line == lastLine)
			{
				pages.Add(page.ToString());
				page = new StringBuilder();
				pageLines = 0;
			}
		}
		return pages;
	}

	/// <summary>
	/// Earned achievements alternate two colours. Unearned ones use a third colour and add their
	/// description to the hints, which are appended in random order after a header line; the colour
	/// alternation continues through the hints.
	/// </summary>
	private List<string> GenAchievements()
	{
		List<string> list = new List<string>();
		List<string> hints = new List<string>();
		int colored = 0;
		foreach (PlayerStats.Achievement achievement in Achievements.achievements)
		{
			string line;
			if (PlayerStats.HasAchievement(achievement))
			{
				line = (colored++ & 1) == 0 ? "^cFF0F" : "^c0F0F";
			}
			else
			{
				line = "^cFFF6";
				hints.Add(achievement.description);
			}
			line += achievement.name;
			list.Add(line);
		}
		list.Add(string.Empty);
		list.Add("^cF00FTo get more achievements, try the following:^cFFFF");
		while (hints.Count > 0)
		{
			// Random.Range with int arguments excludes the upper bound, so every index is valid.
			int index = Random.Range(0, hints.Count);
			list.Add(((colored++ & 1) == 0 ? "^cFFFF" : "^cFCCF") + hints[index]);
			hints.RemoveAt(index);
		}
		return list;
	}

	private float GetBoardFloat(string name)
	{
		return PlayerStats.GetBoardValue(Achievements.GetB(name), false);
	}

	private int GetBoardInt(string name)
	{
		return (int)GetBoardFloat(name);
	}

	/// <summary>
	/// Board values reported as infinity print N/A; all others are truncated to an integer.
	/// </summary>
	private string GetFormatBoardInt(string name)
	{
		float boardFloat = GetBoardFloat(name);
		if (float.IsInfinity(boardFloat))
		{
			return "N/A";
		}
		return ((int)boardFloat).ToString();
	}

	/// <summary>
	/// Counts are truncated to integers; averages and totals read with GetBoardFloat print as
	/// floats.
	/// </summary>
	private List<string> GenStats()
	{
		List<string> list = new List<string>();
		list.Add("Games won: " + GetBoardInt("Won Games") + " (" + GetBoardInt("Won Online Games") + " online)");
		list.Add("Games lost: " + GetBoardInt("Lost Games"));
		list.Add("Draws: " + GetBoardInt("Draws"));
		list.Add("Most online games won in a row: " + GetBoardInt("Online Wins In a Row"));
		list.Add("Time Attack Record: " + GetFormatBoardInt("Time Attack") + " seconds");
		list.Add(string.Empty);
		list.Add("Top Score: " + GetBoardInt("Top Score"));
		list.Add("Total Score: " + GetBoardInt("Total Score"));
		list.Add("Average Score: " + GetBoardFloat("Average Score"));
		list.Add("Flipped Cards: " + GetBoardFloat("Flipped Cards"));
		list.Add("Collected Cards: " + GetBoardFloat("Collected Cards"));
		list.Add("Collected Power-Ups: " + GetBoardFloat("Collected Power-Ups"));
		list.Add("Collected Power-Downs: " + GetBoardFloat("Collected Power-Downs"));
		return list;
	}

	private void SliderItem(int dir)
	{
		// Horizontal input changes a value only when the highlighted row is a slider.
		if (currentItems[highlightedId].itemData.action == MenuItemActions.Slider)
		{
			currentItems[highlightedId].ChangeSliderVal(dir);
		}
	}

	/// <summary>
	/// Headings, text, disabled, updating and inert rows cannot be highlighted or clicked; every
	/// other action can.
	/// </summary>
	private bool ClickableMenuItem(MenuItemActions action)
	{
		switch (action)
		{
		case MenuItemActions.Update:
		case MenuItemActions.Disable:
		case MenuItemActions.AutoHeading:
		case MenuItemActions.Text:
		case MenuItemActions.Nothing:
			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// Steps from the current highlight in dir to the nearest clickable row. It stops at either end
	/// without wrapping and leaves the highlight unchanged if none is found.
	/// </summary>
	private void HighlightItem(int dir)
	{
		for (int i = highlightedId + dir; i >= 0 && i < currentItems.Count; i += dir)
		{
			if (ClickableMenuItem(currentItems[i].itemData.action))
			{
				MenuItemHover(null, i);
				break;
			}
		}
	}

	/// <summary>
	/// Centres each menu vertically: half the spare rows go before the menu, and the odd extra goes
	/// after. With 14 stripes, Pause's 3 rows get 5 before and 6 after. A menu longer than the
	/// stripe count is left as it is.
	/// </summary>
	private void PadMenuData(int stripes)
	{
		foreach (KeyValuePair<string, List<MenuItemData>> menu in menuData)
		{
			int padding = stripes - menu.Value.Count;
			for (int i = 0; i < padding / 2; i++)
			{
				menu.Value.Insert(0, emptyItem);
			}
			for (int i = 0; i < padding - padding / 2; i++)
			{
				menu.Value.Insert(menu.Value.Count, emptyItem);
			}
		}
	}

	/// <summary>
	/// Indexes every row that has a non-empty itemDictionary key, pointing at the rows inside
	/// menuData rather than copies of them.
	/// </summary>
	private void BuildMenuItemDict()
	{
		menuItems = new Dictionary<string, MenuItemData>();
		foreach (KeyValuePair<string, List<MenuItemData>> menu in menuData)
		{
			foreach (MenuItemData item in menu.Value)
			{
				if (item.itemDictionary != null && item.itemDictionary != string.Empty)
				{
					menuItems.Add(item.itemDictionary, item);
				}
			}
		}
	}
}
