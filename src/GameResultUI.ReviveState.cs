/*
 * StateKit state for the revive offer on the game-over UI. Entering fades in the revive object,
 * shows the stock of item "Xhp07" and starts a 5-second timer that switches to the result state.
 * Leaving fades the object out and cancels the timer. Pause freezes or resumes that countdown.
 */
using Prime31.StateKit;
using UnityEngine;

internal class GameResultUIReviveState : SKState<GameOverUIState>
{
    private UITweener reviveTweener;

    public override void onInitialized()
    {
        // The tween runs toward alpha 0 over 0.3 seconds. begin plays it in reverse to restore the
        // starting alpha, and end plays it forward to fade out.
        reviveTweener = TweenAlpha.Begin(_context.ReviveNowObject, 0.3f, 0);
    }

    public override void begin()
    {
        reviveTweener.Play(false);
        _context.revivieNowCountLabel.text = string.Format("x{0}", ItemsDataBase.Instance.GetItem("Xhp07").ItemsStock);
        // The handle is reused, so a timer still pending from an earlier entry is cancelled before
        // a new one starts.
        if (handler.Active)
        {
            handler.Cancel();
        }
        vp_Timer.In(5f, _context.ChangeToResultState, handler);
    }

    public override void end()
    {
        reviveTweener.Play(true);
        handler.Cancel();
    }

    public override void reason()
    {
    }

    public override void update(float deltaTime)
    {
    }

    private vp_Timer.Handle handler = new vp_Timer.Handle();

    public void Pause(bool paused)
    {
        // Only a running timer is paused or unpaused.
        if (handler.Active)
        {
            handler.Paused = paused;
        }
    }
}
