/*
 * Base behaviour for spawned events that hides the player's first-person camera while enabled and
 * shows it again on disable. Awake records the event camera's local start position for subclasses,
 * which also share the step index, start-time and move-start fields.
 */
using UnityEngine;

public abstract class AbstractSpawnedEvent : MonoBehaviour
{

    #region Variables

    public Transform EventCameraTransform;

    protected Vector3 cameraStartPosition;
    protected int stepIndex;
    protected float currentStartTime;
    protected Vector3 moveStartPosition;

    private Transform _Transform;

    #endregion


    #region Properties

    protected Transform m_Transform
    {
        get
        {
            if (_Transform == null)
            {
                _Transform = transform;
            }

            return _Transform;
        }
    }

    #endregion


    #region System Functions

    protected virtual void Awake()
    {
        // EventCameraTransform must be assigned before Awake runs, or this line throws.
        cameraStartPosition = EventCameraTransform.localPosition;
    }

    protected virtual void OnEnable()
    {
        if (GamingManager.PlayerFPSCamera != null)
            GamingManager.PlayerFPSCamera.gameObject.SetActive(false);
    }

    protected virtual void OnDisable()
    {
        if (GamingManager.PlayerFPSCamera != null)
            GamingManager.PlayerFPSCamera.gameObject.SetActive(true);
    }
    #endregion

}
