using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Counts the kills, head-shots and survivor saves reported to it against the achievements of
/// Resources/Achievements.xml. Each achievement's count and reached flag are saved under
/// GlobalKeys.Achievements; a reached achievement is reported to Google Play once, by the first
/// report that matches it while the player is signed in.
/// </summary>
public static class AchievementManager
{
	[XmlRoot("Achievements")]
	public class AchievementTable
	{
		[XmlElement("Achievement")]
		public List<AchievementModel> Items = new List<AchievementModel>();
	}

	public class AchievementModel
	{
		[XmlAttribute("type")]
		public AchievementType Type;
		[XmlAttribute("target")]
		public int Target;
		[XmlAttribute("specifyName")]
		public string SpecifyName = string.Empty;
		[XmlAttribute("googlePlayId")]
		public string GooglePlayId = string.Empty;

		string Key
		{
			get { return Type.ToString() + SpecifyName + Target; }
		}

		public int Count
		{
			get { return xDataPrefs.Get<int>(GlobalKeys.Achievements, Key + "Count", 0); }
			set { xDataPrefs.Set(GlobalKeys.Achievements, Key + "Count", value); }
		}

		public bool IsReached
		{
			get { return xDataPrefs.Get<bool>(GlobalKeys.Achievements, Key + "Reached", false); }
			set { xDataPrefs.Set(GlobalKeys.Achievements, Key + "Reached", value); }
		}

		public bool IsReported
		{
			get { return xDataPrefs.Get<bool>(GlobalKeys.Achievements, Key + "Reported", false); }
			set { xDataPrefs.Set(GlobalKeys.Achievements, Key + "Reported", value); }
		}

		/// <summary>
		/// Adds to the count; the first time the count reaches the target the achievement is
		/// marked reached. A reached one not yet reported is reported while the player is signed in
		/// (SocialController drops reports while signed out).
		/// </summary>
		public void Add(int countChange)
		{
			int count = Count + countChange;
			Count = count;
			if (count >= Target && !IsReached)
			{
				IsReached = true;
			}
			var social = Singleton<SocialController>.Instance;
			if (IsReached && !IsReported && social != null && Social.localUser.authenticated)
			{
				IsReported = true;
				social.ReportAchievementCompleted(GooglePlayId);
			}
		}
	}

	static List<AchievementModel> achievements;

	public static List<AchievementModel> Achievements
	{
		get
		{
			if (achievements == null)
			{
				achievements = new List<AchievementModel>();
				var text = Resources.Load(GlobalKeys.Achievements, typeof(TextAsset)) as TextAsset;
				if (text != null && !string.IsNullOrEmpty(text.text))
				{
					var table = (AchievementTable)new XmlSerializer(typeof(AchievementTable)).Deserialize(new StringReader(text.text));
					achievements.AddRange(table.Items);
				}
			}
			return achievements;
		}
	}

	static void Report(int countChange, System.Predicate<AchievementModel> match)
	{
		Achievements.FindAll(match).ForEach(a => a.Add(countChange));
	}

	public static void SimpleReportEnemyKills(int countChange, bool isHeadShot, string specifyName)
	{
		Report(countChange, a => a.Type == AchievementType.KillAnyZombiesCountInAllGame
			|| a.Type == AchievementType.KillAnyZombiesCountInOneGame
			|| (isHeadShot && a.Type == AchievementType.HeadShotKillAnyZombiesCountInInAllGame)
			|| ((a.Type == AchievementType.KillSpecifyZombiesCountInAllGame
				|| a.Type == AchievementType.KillSpecifyZombiesCountInOneGame) && a.SpecifyName == specifyName));
	}

	public static void SimpleReportSurvivorSaves(int countChange, string specifyName)
	{
		Report(countChange, a => a.Type == AchievementType.ProtectAnySurvivorsCountInAllGame
			|| a.Type == AchievementType.ProtectAnySurvivorsCountInOneGame
			|| (a.Type == AchievementType.ProtectSpecifySurvivorsCountInAllGame && a.SpecifyName == specifyName));
	}

	/// <summary>
	/// Zeroes the counts of the one-game achievements; reached ones stay reached.
	/// </summary>
	public static void ResetInOneGameMission()
	{
		Achievements.FindAll(a => a.Type == AchievementType.KillAnyZombiesCountInOneGame
			|| a.Type == AchievementType.KillSpecifyZombiesCountInOneGame
			|| a.Type == AchievementType.ProtectAnySurvivorsCountInOneGame).ForEach(a => a.Count = 0);
	}
}
