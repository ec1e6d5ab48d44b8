/*
 * Map list item that shows up to one lit star toggle per point of map value and blocks clicks on
 * maps that are not yet unlocked.
 */
using UnityEngine;
public class MapUIItem : AbstractMapUIItem
{
	[SerializeField]
	private UIToggle[] starsToggle;

	private void OnEnable()
	{
		if (mapModel != null)
		{
			float alpha;
			// A map is shown as active if it is at most one step past the chapter's unlock index.
			// With CurrentUnlockIndex 3, indices up to 4 get alpha 1.
			if (mapModel.UnLockIndex <= GameController.ChapterUnlockIndex[mapModel.Chapter].CurrentUnlockIndex + 1)
			{
				alpha = 1f;
			}
			else
			{
				alpha = 0f;
			}
			activeWidget.alpha = alpha;
		}
	}

	public override void SetData(GameMapModel m, System.Action<GameMapModel> onClick)
	{
		LeaveMapValueEvent(ShowStarts);
		base.SetData(m, onClick);
		m.PlayerMap.OnMapValueChanged += ShowStarts;
		ShowStarts(m.PlayerMap);
	}

	private void ShowStarts(PlayerMapModel pm)
	{
		for (int i = 0; i < starsToggle.Length; i++)
		{
			// Lights the first MapValue toggles. A value of 2 with three toggles gives on, on,
			// off.
			starsToggle[i].value = i < pm.MapValue;
		}
	}

	private void OnDestroy()
	{
		LeaveMapValueEvent(ShowStarts);
	}

	protected override void OnClick()
	{
		// Clicks are ignored unless the item is fully active, with alpha exactly 1.
		if (activeWidget.alpha != 1f)
		{
			return;
		}
		base.OnClick();
	}
}
