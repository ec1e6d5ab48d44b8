/*
 * Sends isAliveEvent or isDeadEvent from the owner's current health, then finishes in the same
 * frame.
 */
using HutongGames.PlayMaker;

[ActionCategory("FPS")]
public class HandlerIsAlive : FsmStateAction
{
    public FsmOwnerDefault owner;
    public FsmEvent isAliveEvent;
    public FsmEvent isDeadEvent;

    public override void OnEnter()
    {
        BehaviorDamageHandler handler;
        var go = Fsm.GetOwnerDefaultTarget(owner);

        // An owner without a registered handler sends neither event.
        if (GamingManager.Instance.GameObjectBehaviorHandlers.TryGetValue(go, out handler))
        {
            // Health of exactly 0 counts as dead.
            if (handler.CurrentHealth > 0.0f)
            {
                Fsm.Event(isAliveEvent);
            }
            else
            {
                Fsm.Event(isDeadEvent);
            }
        }

        this.Finish();
    }
}
