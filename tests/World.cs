using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>Test helper: a fresh engine world per test, and screens built as a scene would.</summary>
public abstract class World : IDisposable
{
	[ModuleInitializer]
	internal static void SetDataPath()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
	}

	protected World()
	{
		EngineHost.Reset();
		OnePF.OpenIAB.StandInStore.Reset();
		global::FB.StandInReset();
		Messenger.Cleanup();
		PlayerPrefs.DeleteAll();
		GameController.Load();
		ItemsDataBase.Reset();
		NetworkTime.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}

	/// <summary>The game closed and started again: objects gone, saved data read anew from the file.</summary>
	protected static void Restart()
	{
		EngineHost.Reset();
		GameController.Load();
		ItemsDataBase.Reset();
	}

	/// <summary>The message layer as its scene holds it: panels hidden, a drop-down tween on its panel.</summary>
	public static UIMessage Messages()
	{
		GameObject go = new GameObject("Messages");
		go.SetActive(false);
		UIMessage m = go.AddComponent<UIMessage>();
		m.DropDownMessagePanel = new GameObject("DropDown").AddComponent<UIPanel>();
		m.DropDownMessagePanel.transform.parent = go.transform;
		m.DropDownMessageTweener = m.DropDownMessagePanel.gameObject.AddComponent<TweenPosition>();
		Fill(m);
		foreach (GameObject panel in new[] { m.Alert, m.Conform, m.WemonConform, m.Progressing, m.DropDownMessagePanel.gameObject })
		{
			if (panel.GetComponent<UIPanel>() == null) panel.AddComponent<UIPanel>();
			panel.SetActive(false);
		}
		go.SetActive(true);
		return m;
	}

	/// <summary>A screen's GameObject with T, its widget fields filled with blank widgets before Awake.</summary>
	public static T Screen<T>(Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		T c = go.AddComponent<T>();
		Fill(c);
		go.SetActive(true);
		return c;
	}

	public static void Fill(Component c)
	{
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.GetValue(c) as UnityEngine.Object != null) continue;
				GameObject child = null;
				if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))
				{
					child = new GameObject(f.Name);
					child.transform.parent = c.transform;
				}
				if (f.FieldType == typeof(GameObject)) f.SetValue(c, child);
				else if (f.FieldType == typeof(Transform)) f.SetValue(c, child.transform);
				else if (child != null && !f.FieldType.IsAbstract) f.SetValue(c, child.AddComponent(f.FieldType));
			}
		}
	}
}
