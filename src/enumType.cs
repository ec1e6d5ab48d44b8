/// <summary>
/// Declares plain enumerations for ad placements, achievement kinds, gifts, maps, scenes and
/// victory conditions; values follow declaration order unless set explicitly.
/// </summary>
public enum ADPlaceMent
{
	after_death,
	click_facebook_login,
	click_leadboard,
	click_menu,
	click_missions,
	click_more_games,
	click_play_again,
	click_settings,
	click_share_on_facebook,
	click_store,
	click_upgrade,
	game_exit,
	game_launch,
	game_result,
	new_high_score,
	pause_screen,
	click_map_result,
	click_menu_result,
	click_next_result,
	click_restart_result,
	click_pause,
	click_menu_pause,
}

public enum AchievementType
{
	KillAnyZombiesCountInAllGame,
	KillAnyZombiesCountInOneGame,
	KillSpecifyZombiesCountInAllGame,
	KillSpecifyZombiesCountInOneGame,
	HeadShotKillAnyZombiesCountInInAllGame,
	ProtectAnySurvivorsCountInAllGame,
	ProtectSpecifySurvivorsCountInAllGame,
	SurviveWavesInSpecialMap,
	GunsCount,
	GunXReachesTheTopLevel,
	ItemUsedCountInAllGame,
	PlayMultipableGameCount,
	WinMultipableGameCount,
	ProtectAnySurvivorsCountInOneGame,
}

public enum FBGifts
{
	/// <summary>
	/// Starting at -1 makes unknown 0, the default of an unset FBGifts, and daily 1.
	/// </summary>
	request = -1,
	unknown,
	daily
}

public enum GameMap
{
	Map01,
	Map02,
	Map03,
	Map04,
	Map05,
	Map06,
	Map07,
	/// <summary>
	/// Map01 through Map07 run 0 to 6; DailyMap is pinned apart at 99.
	/// </summary>
	DailyMap = 99
}

public enum GameScene
{
	RealStartScene,
	EmptyScene,
	UI
}

public enum GameVictoryType
{
	/// <summary>
	/// Starting at 1 means a default 0 matches no member.
	/// </summary>
	TimeLimited = 1,
	KillZombiesCount,
	ReachTargetPosition,
	Infinity = 10
}
