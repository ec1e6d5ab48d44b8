using System;
using System.Xml.Serialization;

/// <summary>
/// What every mission shares: the map it belongs to, its type, the name it is tied to (an enemy,
/// a survivor or a friend's id; empty for any), its reward kind and its completion. The fields are
/// the data (read from the mission prefab); the properties are what the code reads.
/// </summary>
[Serializable]
public abstract class BaseMissionModel
{
	public GameMap map;
	public MissionType type;
	public string specifyName = string.Empty;
	public MissionRewaryType rewardType;

	protected bool isCompleted;

	/// <summary>
	/// Told once each time the mission becomes completed.
	/// </summary>
	[XmlIgnore]
	[NonSerialized]
	public Action<BaseMissionModel> OnComplete;

	public GameMap Map
	{
		get { return map; }
	}

	public MissionType Type
	{
		get { return type; }
	}

	public string SpecifyName
	{
		get { return specifyName ?? string.Empty; }
	}

	public MissionRewaryType RewardType
	{
		get { return rewardType; }
	}

	/// <summary>
	/// Setting it true on an open mission completes it and tells OnComplete.
	/// </summary>
	[XmlIgnore]
	public bool IsCompleted
	{
		get { return isCompleted; }
		set
		{
			if (value && !isCompleted)
			{
				isCompleted = true;
				if (OnComplete != null)
				{
					OnComplete(this);
				}
			}
			else
			{
				isCompleted = value;
			}
		}
	}
}
