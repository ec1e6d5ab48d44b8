/*
 * Turns a planet model so that a named child point faces the pawn, and lets the player spin the
 * planet by dragging. Show finds the child by name and assigns it to CurrentTarget. If the
 * rotation tween is not at identity, the setter replays that tween first and rotates only when it
 * finishes; otherwise it rotates at once with iTween. Awake caches the game objects and hooks up
 * the drag callbacks.
 */
using UnityEngine;

public class PlanetView : MonoBehaviour
{
    // MEMBER VARIABLES /////////////////////////////////////////////////////
    [SerializeField] Transform cameraTransform;
    [SerializeField] Transform pawnTransform;
    
    GameObject pawnGameObject;
        
    [SerializeField] Transform planetTransform;
    
    [SerializeField] UIDragSpringDelta drag;
    
    [SerializeField] TweenRotation tween;
    
    GameObject planetGameObject;
    
    Transform currentTarget;
    
    EventDelegate rotateOnFinished;
        
    public Transform CurrentTarget
    {
        set {
            // Assigning the same target again does nothing, so repeated Show calls with one id
            // start no new motion.
            if (currentTarget != value) {
                currentTarget = value;

                if (tween.value != Quaternion.identity) {
                    // The rotation waits for the tween to finish, and RotateToCurrentTarget
                    // removes this delegate so that it runs only once.
                    rotateOnFinished = EventDelegate.Set(tween.onFinished, RotateToCurrentTarget);
                    tween.delay = 0;
                    PlayBackTween();
                } else {
                    RotateTo(currentTarget);
                }
            }
        }
        get {
            return currentTarget;
        }
    }

    // PUBLIC FUNCTIONS /////////////////////////////////////////////////////
      
    public void Show (string id)
    {
        Transform target = planetTransform.Find(id);
        
        if (target == null) {
            Debug.LogError(id + " null");
        } else {
            CurrentTarget = target;
        }
    }

    // PRIVATE FUNCTIONS ////////////////////////////////////////////////////
    
    void Awake ()
    {
        planetGameObject = planetTransform.gameObject;
        pawnGameObject = pawnTransform.gameObject;
        drag.OnDragDelegate += OnDragPlanet;
        
        UIEventListener.Get(drag.gameObject).onPress += OnPressDrag;
    }

    void Update ()
    {
    }
       
    void RotateToCurrentTarget ()
    {
        RotateTo(CurrentTarget);

        tween.RemoveOnFinished(rotateOnFinished);
    }

    void RotateTo (Transform target)
    {
        // Builds the rotation that turns the direction from the planet centre to the target toward
        // the direction from the planet to the pawn.
        Quaternion to = Quaternion.FromToRotation(target.localPosition - planetTransform.localPosition,
                                                  pawnTransform.position - planetTransform.position);
        
        iTween.RotateTo(planetGameObject, iTween.Hash(
        "rotation", to.eulerAngles,
        "islocal", false,
        "time", 0.5f,
        "easetype", iTween.EaseType.easeInOutSine));

        // The pawn goes up to y 10 over 0.3 s, then a second move starting at 0.35 s brings it
        // down to y 5, which makes a small hop.
        iTween.MoveTo(pawnGameObject, iTween.Hash(
        "position", new Vector3(0, 10, -15),
        "islocal", true,
        "orienttopath", true,
        "time", 0.3f,
        "easetype", iTween.EaseType.easeInOutSine
        ));
        
        iTween.MoveTo(pawnGameObject, iTween.Hash(
        "position", new Vector3(0, 5, -15), 
        "islocal", true, 
        "orienttopath", true, 
        "delay", 0.35f, 
        "time", 0.3f, 
        "easetype", iTween.EaseType.easeInOutSine
        ));
    }
    
    void OnDragPlanet (Vector2 delta)
    {
        // A horizontal drag spins around world Y and a vertical drag around world X; for example,
        // delta (10, 0) rotates the planet -10 degrees about Y.
        tween.cachedTransform.Rotate(new Vector3(delta.y, -delta.x, 0), Space.World);
    }
    
    void OnPressDrag (GameObject go, bool state)
    {
        if (!state) {
            // After the player lets go, the tween waits three seconds before it plays.
            tween.delay = 3;
            PlayBackTween();
            
        } else {
            tween.enabled = false;
        }
    }

    void PlayBackTween ()
    {
        // Starting from the current angles keeps the tween from snapping back after a manual drag.
        tween.from = tween.cachedTransform.localEulerAngles;
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}
