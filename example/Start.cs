// The start: does the engine's part that a start scene would (see README).
public static class Start
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
