using System;
using System.Xml.Serialization;

/// <summary>
/// A gun: its type, range, scopes and per-level damage, ammo, reload and rate. The "next level"
/// figures are 0 at the top level, which the shop shows as Max.
/// </summary>
[Serializable]
public class GunModel : BaseItemModel
{
	[XmlAttribute("Type")]
	public ItemTypes GunType;
	[XmlAttribute]
	public float Range;
	/// <summary>
	/// Blast radius of a rocket.
	/// </summary>
	[XmlAttribute]
	public float AOE;
	[XmlAttribute]
	public string Scope1;
	[XmlAttribute]
	public string Scope2;
	/// <summary>
	/// May be offered as the daily trial gun.
	/// </summary>
	[XmlAttribute]
	public bool TrialAble;

	public override ItemTypes Type { get { return GunType; } }

	public float CurrentDamage { get { return CurrentLevelData.Damage; } }
	public float FrequencyPerMin { get { return CurrentLevelData.Rate; } }
	public int CurrentMaxAmmo { get { return CurrentLevelData.Ammo; } }
	public float CurrentReloadDuration { get { return CurrentLevelData.Reload; } }

	public int NextLevelMaxAmmo { get { return NextLevelData == null ? 0 : NextLevelData.Ammo; } }
	public float NextLevelReloadDuration { get { return NextLevelData == null ? 0f : NextLevelData.Reload; } }

	public int MaxLevelMaxAmmo { get { return MaxLevelData.Ammo; } }
	public float MaxLevelReloadDuration { get { return MaxLevelData.Reload; } }

	/// <summary>
	/// Damage per second at the current level: damage times shots per second.
	/// </summary>
	public float DPS { get { return CurrentDamage * FrequencyPerMin / 60f; } }

	public float DPSLv0
	{
		get
		{
			var lv0 = LevelAt(0);
			return lv0.Damage * lv0.Rate / 60f;
		}
	}
}
