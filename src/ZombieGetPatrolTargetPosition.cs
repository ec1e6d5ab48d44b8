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
        // targets change.
        do
        {
            point = GamingManager.GetRandomPatrolEmemyTarget();
        } while (this.storeResult.Value == point.position);

        this.storeResult.Value = point.position;
        this.Finish();
    }
}
