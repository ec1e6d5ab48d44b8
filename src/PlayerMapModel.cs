using System;

/// <summary>
/// The player's result on one map, saved under "PlayerMap.&lt;map ID&gt;": the stars of the last win on
/// a normal map, the last score on an infinity map. Every write raises OnMapValueChanged.
/// </summary>
public class PlayerMapModel
{
	public event Action<PlayerMapModel> OnMapValueChanged;

	public string MapID { get; private set; }

	public PlayerMapModel(string mapID)
	{
		MapID = mapID;
	}

	public int MapValue
	{
		get { return xDataPrefs.Get<int>("PlayerMap", MapID, 0); }
		set
		{
			xDataPrefs.Set("PlayerMap", MapID, value);
			if (OnMapValueChanged != null)
			{
				OnMapValueChanged(this);
			}
		}
	}
}
