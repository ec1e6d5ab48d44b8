using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The health of a zombie, a survivor or the defence building. Its figures and sounds come from a
/// row of the health table (Resources/Health.xml) and its walking sounds from a row of the move
/// table (Resources/Move.xml), each found by name. It registers in GamingManager, takes damage
/// and tells GamingManager when it dies.
/// </summary>
public class BehaviorDamageHandler : MonoBehaviour
{
	#region Rows

	[XmlRoot("Health")]
	public class HealthTable
	{
		[XmlElement("Row")]
		public List<HealthRow> Rows = new List<HealthRow>();
	}

	public class HealthRow
	{
		[XmlAttribute("name")]
		public string Name = string.Empty;
		[XmlAttribute("maxHealth")]
		public float MaxHealth = 100f;
		[XmlAttribute("score")]
		public int Score;
		[XmlAttribute("headShotFactor")]
		public float HeadShotFactor = 1f;
		[XmlElement("DamageSound")]
		public string[] DamageSoundArray;
		[XmlElement("DeathSound")]
		public string[] DeathSoundArray;
	}

	[XmlRoot("Move")]
	public class MoveTable
	{
		[XmlElement("Row")]
		public List<MoveRow> Rows = new List<MoveRow>();
	}

	public class MoveRow
	{
		[XmlAttribute("name")]
		public string Name = string.Empty;
		[XmlAttribute("speed")]
		public float Speed = 1f;
		[XmlElement("MovingSound")]
		public string[] MovingSoundArray;
	}

	static Dictionary<string, HealthRow> healthRows;
	static Dictionary<string, MoveRow> moveRows;

	static object LoadTable(string path, System.Type type)
	{
		var text = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (text == null || string.IsNullOrEmpty(text.text))
		{
			return null;
		}
		return new XmlSerializer(type).Deserialize(new StringReader(text.text));
	}

	/// <summary>
	/// The health row of that name; an unknown name gets a plain row of 100 health and no sounds.
	/// </summary>
	public static HealthRow GetHealthRow(string name)
	{
		if (healthRows == null)
		{
			healthRows = new Dictionary<string, HealthRow>();
			var table = LoadTable(GlobalKeys.HEALTH_TABLE, typeof(HealthTable)) as HealthTable;
			foreach (var row in table == null ? new List<HealthRow>() : table.Rows)
			{
				row.DamageSoundArray = row.DamageSoundArray ?? new string[0];
				row.DeathSoundArray = row.DeathSoundArray ?? new string[0];
				healthRows[row.Name] = row;
			}
		}
		HealthRow found;
		if (!healthRows.TryGetValue(name ?? string.Empty, out found))
		{
			found = new HealthRow { Name = name, DamageSoundArray = new string[0], DeathSoundArray = new string[0] };
		}
		return found;
	}

	public static MoveRow GetMoveRow(string name)
	{
		if (moveRows == null)
		{
			moveRows = new Dictionary<string, MoveRow>();
			var table = LoadTable(GlobalKeys.MOVE_TABLE, typeof(MoveTable)) as MoveTable;
			foreach (var row in table == null ? new List<MoveRow>() : table.Rows)
			{
				row.MovingSoundArray = row.MovingSoundArray ?? new string[0];
				moveRows[row.Name] = row;
			}
		}
		MoveRow found;
		if (!moveRows.TryGetValue(name ?? string.Empty, out found))
		{
			found = new MoveRow { Name = name, MovingSoundArray = new string[0] };
		}
		return found;
	}

	#endregion

	public string healthName = "Zombie";
	public string moveName = "Zombie";
	/// <summary>
	/// Seconds a dead enemy stays before it goes back to the Humanoid pool.
	/// </summary>
	public float despawnDelay = 3f;

	public float CurrentHealth;

	HealthRow healthRow;
	MoveRow moveRow;

	public HealthRow health
	{
		get
		{
			if (healthRow == null)
			{
				healthRow = GetHealthRow(healthName);
			}
			return healthRow;
		}
	}

	public MoveRow move
	{
		get
		{
			if (moveRow == null)
			{
				moveRow = GetMoveRow(moveName);
			}
			return moveRow;
		}
	}

	public bool IsAlive
	{
		get { return CurrentHealth > 0f; }
	}

	void Awake()
	{
		Register();
		CurrentHealth = health.MaxHealth;
	}

	/// <summary>
	/// Each enable (a pooled enemy spawned again) starts at full health.
	/// </summary>
	void OnEnable()
	{
		Register();
		CurrentHealth = health.MaxHealth;
	}

	void OnDestroy()
	{
		var gm = GamingManager.Instance;
		if (gm != null && gm.GameObjectBehaviorHandlers.ContainsKey(gameObject))
		{
			gm.GameObjectBehaviorHandlers.Remove(gameObject);
		}
	}

	void Register()
	{
		var gm = GamingManager.Instance;
		if (gm != null)
		{
			gm.Register(this);
		}
	}

	/// <summary>
	/// Takes damage (times the row's head-shot factor for a head-shot); the hit that empties the
	/// health kills it and tells GamingManager. A dead handler takes no more damage.
	/// </summary>
	public void Damage(float damage, bool isHeadShot = false)
	{
		if (!IsAlive || damage <= 0f)
		{
			return;
		}
		CurrentHealth = Mathf.Max(0f, CurrentHealth - (isHeadShot ? damage * health.HeadShotFactor : damage));
		if (CurrentHealth <= 0f)
		{
			var gm = GamingManager.Instance;
			if (gm != null)
			{
				gm.OnHandlerDead(this, isHeadShot);
			}
		}
	}
}
