/// <summary>
/// The shop's item kinds. The three gun types come first (0 to 2): the equipped-gun array is
/// indexed by them.
/// </summary>
public enum ItemTypes
{
	SniperRifle,
	SecondaryGun,
	RPG,
	Tullet,
	Item
}
