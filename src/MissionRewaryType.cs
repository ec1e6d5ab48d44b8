/// <summary>
/// Three reward kinds, numbered 0 to 2 in the order listed.
/// </summary>
public enum MissionRewaryType
{
	Coins,
	Diamond,
	Exp,
}
