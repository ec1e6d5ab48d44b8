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

	/// <summary>
	/// A row of a table, found by its name.
	/// </summary>
	public abstract class Row
	{
		[XmlAttribute("name")]
		public string Name = string.Empty;

		/// <summary>
		/// Gives the sound lists that the table leaves out an empty list.
		/// </summary>
		public abstract void Fill();
	}

	public class HealthRow : Row
	{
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

		public override void Fill()
		{
			DamageSoundArray = DamageSoundArray ?? new string[0];
			DeathSoundArray = DeathSoundArray ?? new string[0];
		}
	}

	public class MoveRow : Row
	{
		[XmlElement("MovingSound")]
		public string[] MovingSoundArray;

		public override void Fill()
		{
			MovingSoundArray = MovingSoundArray ?? new string[0];
		}
	}

	/// <summary>
	/// A table's layout: its root element is named as its path.
	/// </summary>
	public class Table<T>
	{
		[XmlElement("Row")]
		public List<T> Rows = new List<T>();
	}

	static readonly Dictionary<string, Dictionary<string, Row>> tables = new Dictionary<string, Dictionary<string, Row>>();

	/// <summary>
	/// The row of that name in the table at path (read once); an unknown name gets a plain row
	/// (100 health, no sounds).
	/// </summary>
	static T GetRow<T>(string path, string name) where T : Row, new()
	{
		Dictionary<string, Row> rows;
		if (!tables.TryGetValue(path, out rows))
		{
			rows = new Dictionary<string, Row>();
			var text = Resources.Load(path, typeof(TextAsset)) as TextAsset;
			if (text != null && !string.IsNullOrEmpty(text.text))
			{
				var table = (Table<T>)new XmlSerializer(typeof(Table<T>), new XmlRootAttribute(path)).Deserialize(new StringReader(text.text));
				foreach (var row in table.Rows)
				{
					row.Fill();
					rows[row.Name] = row;
				}
			}
			tables[path] = rows;
		}
		Row found;
		if (!rows.TryGetValue(name ?? string.Empty, out found))
		{
			found = new T();
			found.Fill();
		}
		return (T)found;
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
				healthRow = GetRow<HealthRow>(GlobalKeys.HEALTH_TABLE, healthName);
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
				moveRow = GetRow<MoveRow>(GlobalKeys.MOVE_TABLE, moveName);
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
