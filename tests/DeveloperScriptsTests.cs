/*
 * Runs small developer MonoBehaviours in the engine host and checks their effects through console
 * output, a destroyed object, trigger callbacks and GUI depth. LogOf redirects Console.Out while
 * an action runs, so each expected log holds only the lines written inside that action.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeveloperScriptsTests : World
{
	internal static string[] LogOf(Action run)
	{
		TextWriter saved = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		// The finally restores the saved writer even when run throws, so later tests don't write
		// into this StringWriter.
		try { run(); } finally { Console.SetOut(saved); }
		// Splitting on both \n and \r and dropping empty entries turns "a\r\nb\n" into ["a", "b"],
		// whatever line ending the writer used.
		return log.ToString().Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
	}

	[Fact]
	public void DeveloperScripts_LogAsTheirCodeSays()
	{
		string[] log = LogOf(() =>
		{
			GameObject go = new GameObject("scripts");
			go.AddComponent<FormatTest>();
			go.AddComponent<TestExtend>();
			go.AddComponent<TestMono>();
			go.AddComponent<SeekerMaskTest>();
			go.AddComponent<NGUIDoubleClickTest>();
			// One step runs the components' Start. SendMessage then calls OnClick on every
			// component of the object that has it, and together they yield the five lines in the
			// expected order.
			EngineHost.Step(0.1f);
			go.SendMessage("OnClick");
		});

		Assert.Equal(new[] { "123123aa666", "Son Son", "Middle", "Son is Father", "Click" }, log);
		GameObject label = new GameObject("label");
		label.AddComponent<DebugCharactorsCount>();
		EngineHost.Step(0.1f);
		// Unity's overloaded == reports a destroyed object as null, so this expects the label
		// object to be destroyed within one step of adding DebugCharactorsCount.
		Assert.True(label == null);
	}

	[Fact]
	public void TestSort_LogsItsTwelveNumbersAscending()
	{
		string[] log = LogOf(() => { new GameObject("sort").AddComponent<TestSort>(); EngineHost.Step(0.1f); });

		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 6, 7, 33, 55, 90, 532 }, log.Select(int.Parse));
	}

	[Fact]
	public void TestTrigger_LogsEnterStayAndExit()
	{
		GameObject a = new GameObject("a");
		a.AddComponent<SphereCollider>().isTrigger = true;
		a.AddComponent<TestTrigger>();
		GameObject b = new GameObject("b");
		b.AddComponent<SphereCollider>();

		string[] log = LogOf(() =>
		{
			EngineHost.Step(0.1f);
			EngineHost.Step(0.1f);
			b.transform.position = new Vector3(5, 0, 0);
			EngineHost.Step(0.1f);
		});

		// Stay may log on every step, so Distinct collapses repeats. Moving b to x 5 takes it out
		// of a's sphere and yields exit.
		Assert.Equal(new[] { "enter", "1", "exit" }, log.Distinct());
	}

	[Fact]
	public void FadeinTest_TwoClicksFadeInThenOut()
	{
		GameObject button = new GameObject("fade");
		button.AddComponent<FadeinTest>();
		EngineHost.Step(0.1f);

		button.SendMessage("OnClick");
		Assert.True(FadeCovers(0.8f));
		Assert.False(FadeCovers(0.4f));

		button.SendMessage("OnClick");
		Assert.True(FadeCovers(0.5f));
		Assert.True(FadeCovers(1f));
	}

	// After that time, whether the fade's colour is still drawn over the view (its OnGUI sets the depth).
	static bool FadeCovers(float seconds)
	{
		EngineHost.Run(seconds);
		// GUI.depth is reset first, so -1000 after the step can only come from the fade's OnGUI in
		// that step.
		GUI.depth = 0;
		EngineHost.Step(0.01f);
		return GUI.depth == -1000;
	}
}
