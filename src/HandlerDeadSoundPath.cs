/*
 * Picks a random death sound for the owner from its registered damage handler and stores it as an
 * "Audios/" path in resultStore. If the owner is not registered, resultStore is left unchanged;
 * the action always finishes at once.
 */
using System;
using HutongGames.PlayMaker;

[ActionCategory("FPS")]
public class HandlerDeadSoundPath : FsmStateAction
{
    [RequiredField]
    public FsmOwnerDefault gameObject;
    public FsmString resultStore;

    public override void OnEnter()
    {
        var go = Fsm.GetOwnerDefaultTarget(this.gameObject);
        if (go != null)
        {
            BehaviorDamageHandler handler;
            if (GamingManager.Instance.GameObjectBehaviorHandlers.TryGetValue(go, out handler))
            {
                // The int Random.Range excludes its upper bound, so the index is always inside a
                // non-empty DeathSoundArray.
                resultStore.Value = "Audios/" + handler.health.DeathSoundArray[UnityEngine.Random.Range(0, handler.health.DeathSoundArray.Length)];
            }
        }

        this.Finish();
    }
}
