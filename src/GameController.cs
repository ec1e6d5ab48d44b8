using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The player's wallet, level and settings, saved through xDataPrefs under "UserDocument" so they
/// last across runs (every read goes to the saved value), and the map: the stages of
/// Resources/Data/Maps.xml in chapters, each chapter's unlock index, and the stage being played.
/// Load() (run on first use) reads the maps again, clears the stage being played and applies the
/// saved quality; tests call it after clearing PlayerPrefs.
/// </summary>
public static class GameController
{
	/// <summary>
	/// The layout of Maps.xml.
	/// </summary>
	[XmlRoot("Maps")]
	public class MapsData
	{
		[XmlElement("Map")]
		public List<GameMapModel> Maps = new List<GameMapModel>();
	}

	public const string MapsDataPath = "Data/Maps";
	public const uint StartCash = 500;
	public const uint StartDiamond = 10;
	const string Doc = "UserDocument";

	static GameController()
	{
		Load();
	}

	public static void Load()
	{
		LoadMaps();
		CurrentPlayingGameMap = null;
		DeviceQualityManage.SetQualityLevel(Quality);
	}

	#region Wallet and level

	public static uint PlayerCash
	{
		get { return GetUInt("PlayerCash", StartCash); }
	}

	public static uint PlayerDiamond
	{
		get { return GetUInt("PlayerDiamond", StartDiamond); }
	}

	public static uint PlayerExp
	{
		get { return GetUInt("PlayerExp", 0); }
		private set { xDataPrefs.Set(Doc, "PlayerExp", (long)value); }
	}

	public static uint PlayerLevel
	{
		get { return GetUInt("PlayerLevel", 1); }
		private set { xDataPrefs.Set(Doc, "PlayerLevel", (long)value); }
	}

	public static string PlayerName
	{
		get { return xDataPrefs.Get<string>(Doc, "PlayerName", "Player"); }
		set { xDataPrefs.Set(Doc, "PlayerName", value); }
	}

	static uint GetUInt(string key, uint defaultValue)
	{
		long value = xDataPrefs.Get<long>(Doc, key, defaultValue);
		return (uint)Math.Max(0L, Math.Min(value, uint.MaxValue));
	}

	/// <summary>
	/// Adds change to the cash. A change that would leave it below zero is refused: false, and the
	/// cash stays as it was. Once Double Coins is bought a gain counts double: the game's gains of
	/// cash are its rewards (a completed mission's coins, AdColony's V4VC coins).
	/// </summary>
	public static bool PlusOrMinusPlayerCash(int change)
	{
		return PlusOrMinus("PlayerCash", PlayerCash, change > 0 && DoubleCoins ? change * 2 : change);
	}

	/// <summary>
	/// As PlusOrMinusPlayerCash, for diamonds.
	/// </summary>
	public static bool PlusOrMinusPlayerDiamond(int change)
	{
		return PlusOrMinus("PlayerDiamond", PlayerDiamond, change);
	}

	static bool PlusOrMinus(string key, uint current, int change)
	{
		long value = (long)current + change;
		if (value < 0)
		{
			return false;
		}
		xDataPrefs.Set(Doc, key, Math.Min(value, uint.MaxValue));
		return true;
	}

	/// <summary>
	/// The total exp at which a level is reached: 0 for level 1, then 100, 300, 600, 1000, ...
	/// (50 * (level - 1) * level).
	/// </summary>
	public static uint LevelExp(uint level)
	{
		if (level <= 1)
		{
			return 0;
		}
		ulong exp = 50UL * (level - 1) * level;
		return (uint)Math.Min(exp, uint.MaxValue);
	}

	/// <summary>
	/// Adds exp (a non-positive amount does nothing) and raises the level once for every threshold
	/// reached.
	/// </summary>
	public static void PlusPlayerExp(int exp)
	{
		if (exp <= 0)
		{
			return;
		}
		uint total = (uint)Math.Min((long)PlayerExp + exp, uint.MaxValue);
		PlayerExp = total;
		uint level = PlayerLevel;
		while (LevelExp(level + 1) <= total && LevelExp(level + 1) > LevelExp(level))
		{
			level++;
		}
		if (level != PlayerLevel)
		{
			Debug.Log("Player level " + level);
			PlayerLevel = level;
		}
	}

	/// <summary>
	/// Asks to confirm with label; on OK takes price in cash and runs onSuccess, or, short of cash,
	/// shows the not-enough prompt, whose OK opens the store.
	/// </summary>
	public static void PurchaseActionWithCash(string label, int price, Action onSuccess)
	{
		PurchaseAction(label, Math.Max(0, price), onSuccess, true);
	}

	/// <summary>
	/// As PurchaseActionWithCash, in diamonds; an unlockLevel above 0 (an item above the player's
	/// level) is named in the question.
	/// </summary>
	public static void PurchaseActionWithDiamond(string label, int price, Action onSuccess, int unlockLevel)
	{
		if (unlockLevel > 0)
		{
			label = string.Format(Localization.Get("msg-unlock-level-diamond"), unlockLevel) + "\n" + label;
		}
		PurchaseAction(label, Math.Max(0, price), onSuccess, false);
	}

	static void PurchaseAction(string label, int price, Action onSuccess, bool withCash)
	{
		UIMessage.ShowConform(label, (result) =>
		{
			if (result != UIMessage.ConformEnum.OK)
			{
				return;
			}
			bool paid = withCash ? PlusOrMinusPlayerCash(-price) : PlusOrMinusPlayerDiamond(-price);
			if (!paid)
			{
				ShowNotEnough(withCash);
			}
			else if (onSuccess != null)
			{
				onSuccess();
			}
		}, true);
	}

	static void ShowNotEnough(bool cash)
	{
		Action<UIMessage.ConformEnum> openStore = (result) =>
		{
			if (result == UIMessage.ConformEnum.OK)
			{
				UIController.Instance.StateMachine.changeState<IAPUIState>(false);
			}
		};
		if (cash)
		{
			UIMessage.ShowNotEnoughCoins(openStore);
		}
		else
		{
			UIMessage.ShowNotEnoughDiamons(openStore);
		}
	}

	#endregion

	#region Settings

	/// <summary>
	/// 0 low, 1 middle, 2 high (see Quality); applied through DeviceQualityManage when set.
	/// </summary>
	public static int Quality
	{
		get { return xDataPrefs.Get<int>(Doc, "Quality", (int)global::Quality.Middle); }
		set
		{
			xDataPrefs.Set(Doc, "Quality", value);
			DeviceQualityManage.SetQualityLevel(value);
		}
	}

	public static float AimSensitivity
	{
		get { return xDataPrefs.Get<float>(Doc, "AimSensitivity", 1f); }
		set { xDataPrefs.Set(Doc, "AimSensitivity", value); }
	}

	public static bool ShowToturial
	{
		get { return xDataPrefs.Get<bool>(Doc, "ShowToturial", true); }
		set { xDataPrefs.Set(Doc, "ShowToturial", value); }
	}

	public static bool EnableEveryplay
	{
		get { return xDataPrefs.Get<bool>(Doc, "EnableEveryplay", true); }
		set { xDataPrefs.Set(Doc, "EnableEveryplay", value); }
	}

	public static bool RemoveAds
	{
		get { return xDataPrefs.Get<bool>(Doc, "RemoveAds", false); }
		set { xDataPrefs.Set(Doc, "RemoveAds", value); }
	}

	/// <summary>
	/// Bought in the store: the game's cash rewards count double.
	/// </summary>
	public static bool DoubleCoins
	{
		get { return xDataPrefs.Get<bool>(Doc, "DoubleCoins", false); }
		set { xDataPrefs.Set(Doc, "DoubleCoins", value); }
	}

	#endregion

	#region Maps

	/// <summary>
	/// All stages, in the data's order.
	/// </summary>
	public static GameMapModel[] GameMaps { get; private set; }

	/// <summary>
	/// Each chapter's saved unlock index, by chapter name.
	/// </summary>
	public static Dictionary<string, ChapterUnlockIndexModel> ChapterUnlockIndex { get; private set; }

	/// <summary>
	/// The stage chosen on the map (null until one is).
	/// </summary>
	public static GameMapModel CurrentPlayingGameMap { get; set; }

	static void LoadMaps()
	{
		var data = new MapsData();
		var asset = Resources.Load(MapsDataPath, typeof(TextAsset)) as TextAsset;
		try
		{
			using (var reader = new StringReader(asset.text))
			{
				data = (MapsData)new XmlSerializer(typeof(MapsData)).Deserialize(reader);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("GameController: can't read " + MapsDataPath + ": " + e.Message);
		}
		ChapterUnlockIndex = new Dictionary<string, ChapterUnlockIndexModel>();
		foreach (var map in data.Maps)
		{
			var m = map;
			m.PlayerMap = new PlayerMapModel(m.ID);
			m.PlayerMap.OnMapValueChanged += (pm) => OnMapPlayed(m);
			if (!ChapterUnlockIndex.ContainsKey(m.Chapter))
			{
				ChapterUnlockIndex.Add(m.Chapter, new ChapterUnlockIndexModel(m.Chapter));
			}
		}
		GameMaps = data.Maps.ToArray();
	}

	/// <summary>
	/// A normal stage's value is written when it is won: its chapter opens up to it.
	/// </summary>
	static void OnMapPlayed(GameMapModel map)
	{
		if (map.IsInfinity)
		{
			return;
		}
		var chapter = ChapterUnlockIndex[map.Chapter];
		if (map.UnLockIndex > chapter.CurrentUnlockIndex)
		{
			chapter.CurrentUnlockIndex = map.UnLockIndex;
		}
	}

	/// <summary>
	/// One of the stages at random.
	/// </summary>
	public static GameMap RandomGameMap()
	{
		if (GameMaps.Length == 0)
		{
			return GameMap.Map01;
		}
		return GameMaps[UnityEngine.Random.Range(0, GameMaps.Length)].Map;
	}

	/// <summary>
	/// Loads the chosen stage's scene through LoadingManager.
	/// </summary>
	public static void StartTheGame()
	{
		var map = CurrentPlayingGameMap;
		if (map == null)
		{
			Debug.LogWarning("StartTheGame: no stage chosen");
			return;
		}
		Debug.Log("Start " + map.ID);
		LoadingManager.LoadLevel(string.IsNullOrEmpty(map.Scene) ? map.ID : map.Scene);
	}

	#endregion
}
