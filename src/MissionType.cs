/// <summary>
/// Eight mission goals numbered 0 to 7 in order, so inserting a member renumbers every later one.
/// </summary>
public enum MissionType
{
	KillAnyZombiesCountInOneGame,
	KillAnyZombiesCountInInAllGame,
	KillSpecifyZombiesCountInOneGame,
	KillSpecifyZombiesCountInAllGame,
	HeadShotKillAnyZombiesCountInInAllGame,
	ProtectAnySurvivorsCountInAllGame,
	ProtectSpecifySurvivorsCountInAllGame,
	FacebookSaveSpecifyFriend,
}
