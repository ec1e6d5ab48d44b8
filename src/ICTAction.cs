/// <summary>
/// An action that InitCoroutine applies to each of its timers.
/// </summary>
public delegate void ICTAction(ICT timer);
