using UnityEngine;

/// <summary>
/// Map ui state normal mode.
/// </summary>
public class MapUIStateNormalMode: Prime31.StateKit.SKState<MapUIState>
{
	/// <summary>
	/// Raises the first frame event.
	/// </summary>
	public override void onInitialized ()
	{
		Hide();
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	/// <param name="deltaTime">delta time.</param>
	public override void update (float deltaTime)
	{
		return;
	}
	
	/// <summary>
	/// Raises the enter event.
	/// </summary>
	public override void begin ()
	{
		Show();

		for(int i=0; i<_context.chapterTables.Length; i++) {
			Transform tableTransform = _context.chapterTables[i].transform;
			if(tableTransform.gameObject.activeInHierarchy == false)
				continue;

			ChapterUnlockIndexModel chapterModel = null;
			// Chapters are keyed by the table's parent name, and tables with no entry are left
			// unscrolled.
			if(GameController.ChapterUnlockIndex.TryGetValue(tableTransform.parent.name, out chapterModel)) {
				int unlockIndex = 1;
				
				// With no map in play, or one from another chapter, aim at the stage after the
				// last unlocked one; otherwise aim at the stage being played.
				if(GameController.CurrentPlayingGameMap == null || (GameController.CurrentPlayingGameMap != null && GameController.CurrentPlayingGameMap.Chapter != chapterModel.Chapter))
				{
					unlockIndex = chapterModel.CurrentUnlockIndex;
					unlockIndex++;
				}
				else
				{
					unlockIndex = GameController.CurrentPlayingGameMap.UnLockIndex;
				}
				
				// Stage children are named with three zero-padded digits, so index 7 finds "007".
				string chaptermap = string.Format("{0:d3}", unlockIndex);
				
				Transform result = tableTransform.FindChild(chaptermap);
				
				_context.CenterOn(result);
				continue;
			}
		}
	}

	/// <summary>
	/// Raises the exit event.
	/// </summary>
	public override void end ()
	{
		Hide();
	}
	
	private void Show()
	{
		_context.normalWidget.cachedGameObject.SetActive(true);
	}
	
	private void Hide()
	{
		_context.normalWidget.cachedGameObject.SetActive(false);
	}
	
}
