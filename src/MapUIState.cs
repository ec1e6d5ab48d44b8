using Prime31.StateKit;
using UnityEngine;

/// <summary>
/// The map of stages. Each chapter table (a UIGrid whose parent is named after its chapter) gets one
/// map item per stage of that chapter: mapItemPrefab for normal stages, infinityMapItemPrefab for
/// infinity ones. Its two modes, normal and infinity, show normalWidget or infinityWidget; the
/// toggles' handlers switch them. A click on an open stage makes it the current map and opens the
/// shop.
/// </summary>
public class MapUIState : UIState
{
	public UIGrid[] chapterTables;
	public UIWidget normalWidget;
	public UIWidget infinityWidget;
	public MapUIItem mapItemPrefab;
	public InfinityMapUIItem infinityMapItemPrefab;

	public SKStateMachine<MapUIState> StateMachine { get; private set; }

	public override void onInitialized()
	{
		base.onInitialized();
		FillTables();
		StateMachine = new SKStateMachine<MapUIState>(this, new MapUIStateNormalMode());
		StateMachine.addState(new MapUIStateInfinityMode());
	}

	void FillTables()
	{
		foreach (GameMapModel map in GameController.GameMaps)
		{
			if (map.Map == GameMap.DailyMap)
			{
				continue;
			}
			UIGrid table = System.Array.Find(chapterTables, t => t != null && t.transform.parent != null && t.transform.parent.name == map.Chapter);
			AbstractMapUIItem prefab = map.IsInfinity ? (AbstractMapUIItem)infinityMapItemPrefab : mapItemPrefab;
			if (table == null || prefab == null)
			{
				Debug.LogWarning("MapUIState: no table or item for " + map.ID);
				continue;
			}
			GameObject go = Instantiate(prefab.gameObject) as GameObject;
			Transform trans = go.transform;
			trans.parent = table.transform;
			trans.localScale = Vector3.one;
			// Inactive while it takes its stage, so its OnEnable sees the stage.
			go.SetActive(false);
			go.GetComponent<AbstractMapUIItem>().SetData(map, OnMapItemClicked);
			go.SetActive(true);
		}
		foreach (UIGrid table in chapterTables)
		{
			if (table != null)
			{
				table.Reposition();
			}
		}
	}

	public override void begin()
	{
		base.begin();
		GameMapModel map = GameController.CurrentPlayingGameMap;
		if (map != null && map.IsInfinity)
		{
			BeginMode<MapUIStateInfinityMode>();
		}
		else
		{
			BeginMode<MapUIStateNormalMode>();
		}
	}

	public override void update(float deltaTime)
	{
		StateMachine.update(deltaTime);
	}

	void BeginMode<T>() where T : SKState<MapUIState>
	{
		// Begun again when already current, so the tables centre anew.
		if (StateMachine.currentState is T)
		{
			StateMachine.currentState.begin();
		}
		else
		{
			StateMachine.changeState<T>();
		}
	}

	public void ChangeToNormalMode()
	{
		if (UIToggle.current == null || UIToggle.current.value)
		{
			StateMachine.changeState<MapUIStateNormalMode>();
		}
	}

	public void ChangeToInfinityMode()
	{
		if (UIToggle.current == null || UIToggle.current.value)
		{
			StateMachine.changeState<MapUIStateInfinityMode>();
		}
	}

	/// <summary>
	/// Moves the item's table so that the item sits at the centre of the table's parent.
	/// </summary>
	public void CenterOn(Transform item)
	{
		if (item == null || item.parent == null)
		{
			return;
		}
		Transform table = item.parent;
		Vector3 position = item.localPosition;
		table.localPosition = new Vector3(-position.x, -position.y, table.localPosition.z);
	}

	void OnMapItemClicked(GameMapModel map)
	{
		if (!isActived)
		{
			return;
		}
		GameController.CurrentPlayingGameMap = map;
		_machine.changeState<SelectGunsUIState>(true);
	}
}
