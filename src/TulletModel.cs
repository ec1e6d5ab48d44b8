using System;

/// <summary>
/// A turret: per-level damage and fire rate. The next level's rate is 0 at the top level.
/// </summary>
[Serializable]
public class TulletModel : BaseItemModel
{
	public override ItemTypes Type { get { return ItemTypes.Tullet; } }

	public float FrequencyPerMin { get { return CurrentLevelData.Rate; } }
	public float NextLevelFrequencyPerMin { get { return NextLevelData == null ? 0f : NextLevelData.Rate; } }
	public float MaxLevelFrequencyPerMin { get { return MaxLevelData.Rate; } }
}
