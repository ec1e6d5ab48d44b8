/// <summary>
/// How an ICT timer starts: Normal runs from its creation, Idle waits for Start or Restart.
/// </summary>
public enum ICTType
{
	Normal,
	Idle
}
