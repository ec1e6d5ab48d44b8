using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A shop entry read from Resources/Data/Items.xml. Its figures come from the data; whether it is
/// bought and its level are kept in PlayerPrefs under "Items.&lt;ID&gt;.&lt;name&gt;", read by Init.
/// Level 0 is the bought item; each later entry of Levels is one upgrade.
/// </summary>
[Serializable]
public abstract class BaseItemModel
{
	/// <summary>
	/// One level's figures; a figure an item has no use for stays 0.
	/// </summary>
	[Serializable]
	public class LevelData
	{
		[XmlAttribute]
		public float Damage;
		[XmlAttribute]
		public int Ammo;
		[XmlAttribute]
		public float Reload;
		[XmlAttribute]
		public float Rate;
		/// <summary>
		/// Cash to upgrade to this level (unused on level 0).
		/// </summary>
		[XmlAttribute]
		public int Price;
	}

	[XmlAttribute]
	public string ID;
	[XmlAttribute]
	public int CashPrice;
	[XmlAttribute]
	public int DiamondPrice;
	[XmlAttribute]
	public int UnlockLevel = 1;
	/// <summary>
	/// Owned from the first start (and equipped if nothing of its kind is).
	/// </summary>
	[XmlAttribute]
	public bool Default;
	[XmlElement("Level")]
	public List<LevelData> Levels = new List<LevelData>();

	protected bool isInited;

	public abstract ItemTypes Type { get; }

	bool isPurchased;
	[XmlIgnore]
	public bool IsPurchased
	{
		get { return isPurchased; }
		set
		{
			isPurchased = value;
			SavePropertie("IsPurchased", value);
		}
	}

	int level;
	/// <summary>
	/// The current level, 0 to MaxLevel.
	/// </summary>
	[XmlIgnore]
	public int Level
	{
		get { return level; }
		set
		{
			level = Math.Max(0, Math.Min(value, MaxLevel));
			SavePropertie("Level", level);
		}
	}

	public int MaxLevel
	{
		get { return Math.Max(0, Levels.Count - 1); }
	}

	public bool IsMaxLevel
	{
		get { return Level >= MaxLevel; }
	}

	/// <summary>
	/// Cash for the next upgrade; 0 at the top level.
	/// </summary>
	public int UpgradePrice
	{
		get { return IsMaxLevel ? 0 : Levels[Level + 1].Price; }
	}

	public bool IsEquiped
	{
		get { return ItemsDataBase.Instance.IsEquiped(this); }
	}

	public virtual void Init()
	{
		if (isInited) { return; }
		isInited = true;
		isPurchased = LoadPropertie<bool>("IsPurchased", Default);
		level = Math.Max(0, Math.Min(LoadPropertie<int>("Level", 0), MaxLevel));
	}

	public void Purchase()
	{
		IsPurchased = true;
	}

	/// <summary>
	/// Raises the level by one; false at the top level.
	/// </summary>
	public bool Upgrade()
	{
		if (IsMaxLevel)
		{
			return false;
		}
		Level++;
		return true;
	}

	protected LevelData CurrentLevelData
	{
		get { return LevelAt(Level); }
	}

	/// <summary>
	/// The next level's figures, or null at the top level.
	/// </summary>
	protected LevelData NextLevelData
	{
		get { return IsMaxLevel ? null : LevelAt(Level + 1); }
	}

	protected LevelData MaxLevelData
	{
		get { return LevelAt(MaxLevel); }
	}

	protected LevelData LevelAt(int index)
	{
		return Levels.Count == 0 ? new LevelData() : Levels[Math.Max(0, Math.Min(index, Levels.Count - 1))];
	}

	protected T LoadPropertie<T>(string name, T defaultValue)
	{
		return xDataPrefs.Get<T>("Items", ID + "." + name, defaultValue);
	}

	protected void SavePropertie<T>(string name, T value)
	{
		xDataPrefs.Set<T>("Items", ID + "." + name, value);
	}
}
