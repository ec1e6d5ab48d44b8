using Lanbenex;
using UnityEngine;

/// <summary>
/// Owns the screens of its scene: every UIState among its child objects joins one
/// MonoStateMachine, which this updates every frame. It opens on LoginUIState when it holds one,
/// else (a stage) on GamingUIState.
/// </summary>
public class UIController : MonoBehaviour
{
	public static UIController Instance { get; private set; }

	public MonoStateMachine<UIController> StateMachine { get; private set; }

	void Awake()
	{
		Instance = this;
		StateMachine = new MonoStateMachine<UIController>(this);
	}

	void Start()
	{
		// In Start, so that the scene's screens are all built and filled first.
		foreach (UIState state in GetComponentsInChildren<UIState>(true))
		{
			StateMachine.addState(state);
			// A screen shows only while it is begun.
			if (state.gameObject != gameObject && !state.isActived)
			{
				state.gameObject.SetActive(false);
			}
		}
		if (StateMachine.getState<LoginUIState>() != null)
		{
			StateMachine.changeState<LoginUIState>(true);
		}
		else if (StateMachine.getState<GamingUIState>() != null)
		{
			// A stage's screens open on the game's controls.
			StateMachine.changeState<GamingUIState>(true);
		}
	}

	void Update()
	{
		StateMachine.update(Time.deltaTime);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
