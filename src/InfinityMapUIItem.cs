/*
 * Map list item that shows the map's value as a number and refreshes it whenever the player map
 * raises OnMapValueChanged.
 */
using UnityEngine;
public class InfinityMapUIItem : AbstractMapUIItem
{
	[SerializeField]
	private UILabel bestScore;

	public override void SetData(GameMapModel m, System.Action<GameMapModel> onClick)
	{
		// Detaches the handler through LeaveMapValueEvent before base.SetData, then subscribes to
		// the new model's event.
		LeaveMapValueEvent(ShowMapValue);
		base.SetData(m, onClick);
		m.PlayerMap.OnMapValueChanged += ShowMapValue;
		ShowMapValue(m.PlayerMap);
	}

	private void ShowMapValue(PlayerMapModel pm)
	{
		bestScore.text = pm.MapValue.ToString();
	}

	private void OnDestroy()
	{
		LeaveMapValueEvent(ShowMapValue);
	}
}
