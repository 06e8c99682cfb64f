/// <summary>
/// What a menu row does when clicked. Nothing must stay 0: headings and padding rows leave the
/// action unset and must not be clickable.
/// </summary>
public enum MenuItemActions {
	Nothing = 0,
	OpenMenu,
	OpenMenuBackReg,
	Back,
	StartGame,
	EndGame,
	ExitGame,
	Slider,
	Switch,
	Type,
	Text,
	Disable,
	Update,
	AutoHeading,
	JoinOnline,
	CancelServer,
	OpenLeaderboards,
	OpenAchievements,
	Purchase
}
