/*
 * Runs a scripted event each time the object is enabled. The world is frozen, the event camera is
 * placed at the player's camera, and the event animation plays at a tenth of normal speed.
 * LateUpdate steps the camera through a timed sequence and then calls NextEvent. Update despawns
 * the object from the Humanoid pool once the stretched animation length plus one second has
 * passed. Disabling the object unfreezes the world.
 */
using UnityEngine;
using PathologicalGames;

public class SpawnedEvent : AbstractSpawnedEvent {
	
    public Animation EventAnimation;
    
    protected float animationEndTime;
    
    protected override void Awake () {
        if (EventCameraTransform == null) {
            // Falls back to a child camera, inactive ones included, when none is assigned in the
            // inspector.
            Camera cam = base.GetComponentsInChildren<Camera> (true) [0];
            if (cam != null) {                
                EventCameraTransform = cam.transform;                
            }
        }
        base.Awake ();
    }

    protected override void OnEnable () {
        
        animationEndTime = 0;
        base.OnEnable ();
        MoveEventCamera ();
        if (EventAnimation != null) {
            foreach (AnimationState ast in this.EventAnimation) {
                ast.normalizedTime = 0;
                ast.speed = 0.1f;
            }
            PlayEventAnimation ();
        }
        FreezeAll (true);
    }
    
    protected override void OnDisable () {
        base.OnDisable ();
        FreezeAll (false);
    }
    
    protected virtual void FreezeAll (bool isFreeze) {
		GamingManager.FreezeAll(isFreeze);
    }

    protected virtual void PlayEventAnimation () {
        EventAnimation.Play ();
        // A speed of 0.1 makes playback take ten times the clip length, so a 2 second clip ends
        // the event at now plus 21 seconds.
        animationEndTime = Time.time + EventAnimation.clip.length / 0.1f + 1;
    }

    protected virtual void Update () {
        if (animationEndTime != 0 && Time.time > animationEndTime) {
            if (PoolManager.Pools ["Humanoid"].IsSpawned (m_Transform)) {
                PoolManager.Pools ["Humanoid"].Despawn (m_Transform);
            }
        }    
    }

    protected virtual void MoveEventCamera () {
        
        EventCameraTransform.position = GamingManager.PlayerFPSCamera.position;
        EventCameraTransform.eulerAngles = GamingManager.PlayerFPSCamera.eulerAngles;
        stepIndex = 0;
        currentStartTime = Time.time;
        moveStartPosition = EventCameraTransform.localPosition;
        
    }

    protected virtual void LateUpdate () {
        // Each step lasts one second. Step 0 waits, step 1 moves the camera toward
        // cameraStartPosition, and step 2 calls NextEvent once rate passes 1. After that stepIndex
        // stays at 3 and nothing runs.
        if (stepIndex < 3) {
            float rate = (Time.time - currentStartTime) / 1f;
            switch (stepIndex) {
            case 1://move from start position to cameraStartposition
                EventCameraTransform.localPosition = Vector3.Lerp (moveStartPosition, cameraStartPosition, rate);
                break;
            case 2:
                if (rate > 1) {
                    NextEvent ();
                }
                break;
            default:
                break;
            }
            if (rate > 1) {
                stepIndex ++;
                currentStartTime = Time.time;
            }
        }
    }
    
    protected virtual void NextEvent () {
        
    }

    protected virtual void PasuleEveryThing () {
    }

}
