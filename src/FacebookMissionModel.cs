/// <summary>
/// A friend to save: SpecifyName holds the friend's id, FacebookName the name shown, Count how many
/// times the friend asked.
/// </summary>
public class FacebookMissionModel : BaseMissionModel
{
	public string FacebookName = string.Empty;
	public int Count = 1;
}
