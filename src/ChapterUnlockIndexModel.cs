/// <summary>
/// The highest won stage (unlock index) of a chapter, saved under "ChapterUnlockIndex.&lt;chapter&gt;";
/// 0 when none is won. Stages up to one past it are open.
/// </summary>
public class ChapterUnlockIndexModel
{
	public string Chapter { get; private set; }

	public ChapterUnlockIndexModel(string chapter)
	{
		Chapter = chapter;
	}

	public int CurrentUnlockIndex
	{
		get { return xDataPrefs.Get<int>("ChapterUnlockIndex", Chapter, 0); }
		set { xDataPrefs.Set("ChapterUnlockIndex", Chapter, value); }
	}
}
