/// <summary>
/// The platforms a PlatformsFix can name.
/// </summary>
public enum Platform
{
	Android,
	IOS,
	Other
}
