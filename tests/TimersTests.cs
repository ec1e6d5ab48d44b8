/*
 * Checks InitCoroutine's timers. Timer calls once after its interval, and an Idle timer waits for
 * Start. Stop rewinds a timer, while Restart runs it from zero. Timer2 repeats until its function
 * returns true, a pause holds the elapsed time, and a closed timer is dropped from Timers without
 * stopping the rest.
 */
using UnityEngine;
using Xunit;

public class TimersTests : World
{
	public TimersTests()
	{
		new GameObject("InitCoroutine").AddComponent<InitCoroutine>();
	}

	[Fact]
	public void Timer_CallsOnceAfterItsInterval_IdleWaitsAndStopRewinds()
	{
		int normal = 0, idle = 0;
		InitCoroutine.Timer(1f, () => normal++);
		ICT timer = InitCoroutine.Timer(1f, () => idle++, ICTType.Idle);

		EngineHost.Run(3f);
		Assert.Equal(1, normal);
		// The Idle timer makes no call in three seconds, because it has not been started.
		Assert.Equal(0, idle);

		timer.Start();
		EngineHost.Run(0.6f);
		timer.Stop();
		timer.Start();
		EngineHost.Run(0.6f);
		// 0.6 + 0.6 s would pass the 1 s interval, so no call shows that Stop rewound the elapsed
		// time.
		Assert.Equal(0, idle);
		timer.Restart();
		EngineHost.Run(1.1f);
		Assert.Equal(1, idle);
	}

	[Fact]
	public void Timer2_RepeatsUntilItsFuncIsTrue()
	{
		int calls = 0;
		InitCoroutine.Timer2(1f, () => ++calls == 3);

		EngineHost.Run(5.5f);

		// Calls fall at 1, 2 and 3 s; the third returns true, so there are none at 4 or 5 s.
		Assert.Equal(3, calls);
	}

	[Fact]
	public void ApplicationPause_HoldsTimersUntilResume()
	{
		int calls = 0;
		InitCoroutine.Timer(2f, () => calls++);

		EngineHost.Run(1f);
		EngineHost.Pause(true);
		EngineHost.Run(5f);
		EngineHost.Pause(false);
		EngineHost.Run(0.9f);
		// The 5 s spent paused do not count: 1 + 0.9 = 1.9 s is short of 2, and the next 0.2 s
		// passes it.
		Assert.Equal(0, calls);
		EngineHost.Run(0.2f);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void ClosedTimer_IsDroppedWithoutStoppingTheRest()
	{
		int first = 0, last = 0;
		InitCoroutine.Timer2(0.5f, () => { first++; return false; });
		ICT closed = InitCoroutine.Timer2(0.5f, () => false);
		InitCoroutine.Timer2(0.5f, () => { last++; return false; });

		EngineHost.Run(1f, 0.25f);
		closed.Close();
		EngineHost.Pause(true);
		EngineHost.Run(1f, 0.25f);
		EngineHost.Pause(false);
		EngineHost.Run(0.5f, 0.25f);

		// Two calls each in the first second, none while paused, and a third in the half second
		// after resuming. The closed timer is gone, leaving 2 of 3.
		Assert.Equal(3, first);
		Assert.Equal(3, last);
		Assert.Equal(2, InitCoroutine.Timers.Count);
		Assert.Empty(EngineHost.Exceptions);
	}
}
