using HutongGames.PlayMaker;

[ActionCategory("FPS")]
public class ZombieGetPatrolTargetPosition : FsmStateAction
{
    [UIHint(UIHint.Variable)]
    public FsmVector3 storeResult;

    public override void OnEnter()
    {
        UnityEngine.Transform point;

        // Redraws until the chosen point differs from the one already stored, so consecutive
        // targets change, unless no patrol target lies elsewhere.
        UnityEngine.Transform[] targets = GamingManager.Instance.patrolTargets;
        bool elsewhere = targets != null && System.Array.Exists(targets, t => t.position != this.storeResult.Value);
        do
        {
            point = GamingManager.GetRandomPatrolEmemyTarget();
        } while (this.storeResult.Value == point.position && elsewhere);

        this.storeResult.Value = point.position;
        this.Finish();
    }
}
