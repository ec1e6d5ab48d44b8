/*
 * Moves the owner along a throw arc from where it stands to TargetPosition. It ends on
 * OnReachGround once the planned duration passes or a sphere cast predicts hitting terrain.
 * OnEnter must capture StartPos before ThrowTo, because every Throw computation and each per-frame
 * position is taken from it.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("FPS")]
public class JumpToTargetPosition : FsmStateAction
{
    public FsmOwnerDefault owner;
    public FsmVector3 TargetPosition;
    public FsmEvent OnReachGround;
    private Vector3 Velocity = Vector3.zero;
    private Vector3 StartPos = new Vector3();
    private float Duration = 0;
    private float FlightTime = 0;
    private float HitTime = 0;
    private Transform transform;

    public override void OnEnter()
    {
        this.transform = Fsm.GetOwnerDefaultTarget(owner).transform;
        StartPos = this.transform.position;
        FlightTime = 0;
        HitTime = 0;
        ThrowTo(TargetPosition.Value);
    }

    protected virtual void ThrowTo(Vector3 Destination)
    {
        float MinSpeed = Throw.ComputeMinSpeed(StartPos, Destination);
        if (Throw.ComputeVelocity(StartPos, Destination, MinSpeed, ref Velocity))
        {
            Duration = Throw.ComputeDuration(StartPos, Destination, Velocity);
        }
        else
        {
            // Fallback when no arc velocity is found: aim straight at the target at MinSpeed.
            // Example: 10 units at speed 5 gives 2 × 1.4142 ≈ 2.83 s.
            Velocity = (Destination - StartPos).normalized * MinSpeed;

            Duration = ((Destination - StartPos).magnitude / MinSpeed) * 1.4142f;
        }

        // The extra 0.5 s gives the arc time to finish. A negative FlightTime makes OnUpdate hold
        // still for 0.3 s before moving.
        Duration += 0.5f;
        FlightTime = -0.3f;
    }

    public override void OnUpdate()
    {
        if (FlightTime < 0)
        {
            FlightTime += Time.deltaTime;
            return;
        }


        // HitTime stays 0 until a solid hit is found, so until then only Duration ends the jump.
        if ((HitTime > 0 && FlightTime >= HitTime) || FlightTime >= Duration)
        {
            Fsm.Event(OnReachGround);
            this.Finish();
        }
        else
        {
            var PreviousPosition = transform.position;
            // Update position
            transform.position = Throw.ComputePosition(StartPos, Velocity, FlightTime);
            var MoveDirection = transform.position - PreviousPosition;

            // Check collision with obstacles on the map
            RaycastHit Hit;
            const float MoveRadius = 0.2f;
            // The mask selects only layer 0.
            int terrainLayer = 1 << 0;
            if (Physics.SphereCast(PreviousPosition, MoveRadius, MoveDirection.normalized, out Hit, MoveDirection.magnitude, terrainLayer))
            {
                if (Hit.collider.isTrigger == false)
                    HitTime = FlightTime + Hit.distance / Velocity.magnitude;
            }

            FlightTime += Time.deltaTime;
        }
    }
}
