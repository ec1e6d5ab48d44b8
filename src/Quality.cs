/// <summary>
/// The quality presets in the order the settings' toggles give them: low, middle, high.
/// The low preset carries the name Best (DeviceQualityManage switches on these names).
/// </summary>
public enum Quality
{
	Best,
	Middle,
	High
}
