/*
 * Base Unity component for one map entry in a list. SetData binds a GameMapModel and a click
 * callback, sets the name label's localization key from the model's ID, and renames the GameObject
 * to the unlock index padded to three digits, so index 7 becomes "007". OnClick passes the bound
 * model to that callback, and the widget and outline tweeners animate unlocking and selection.
 */
using System;
using UnityEngine;

public abstract class AbstractMapUIItem : MonoBehaviour
{
    #region Model

    public GameMapModel mapModel { get; set; }

    #endregion Model

    #region Drag Scroll View

    private Transform mTrans;

    /// <summary>
    /// The Transform is read once on first access and kept in mTrans for later calls.
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    #endregion Drag Scroll View

    [SerializeField]
    protected UILocalize nameLabel;

    [SerializeField]
    protected UIWidget activeWidget;

    [SerializeField]
    private UITweener outLineTweener;

    protected Action<GameMapModel> onClick;

    public virtual void SetData(GameMapModel m, Action<GameMapModel> onClick)
    {
        this.mapModel = m;
        this.onClick = onClick;
        nameLabel.key = m.ID;
        gameObject.name = string.Format("{0:d3}", m.UnLockIndex);
    }

    /// <summary>
    /// Leaves the value event of the map shown so far, before a new SetData or at destroy.
    /// </summary>
    protected void LeaveMapValueEvent(Action<PlayerMapModel> handler)
    {
        // Nothing is bound before the first SetData, so there is no handler to remove.
        if (mapModel != null)
        {
            mapModel.PlayerMap.OnMapValueChanged -= handler;
        }
    }

    public void PlayUnLockAnimation()
    {
        // Begin tweens the widget to alpha 1 over one second, and from is then forced to 0 so it
        // always fades in from transparent.
        var tween = TweenAlpha.Begin(activeWidget.cachedGameObject, 1f, 1);
        tween.from = 0;
    }

    protected virtual void OnClick()
    {
        // Items set up with a null callback ignore clicks.
        if (onClick != null)
        {
            onClick(mapModel);
        }
    }

    public void ShowOutLine()
    {
        outLineTweener.PlayForward();
    }

    public void HideOutLine()
    {
        outLineTweener.PlayReverse();
    }
}
