/*
 * Abstract Unity component for transitions that tracks a started flag, leaves completion checking
 * to subclasses, and lets subclasses notify completion subscribers.
 */
using System;
using UnityEngine;

public abstract class TransitionObject : MonoBehaviour
{
    #region Event handlers

    public event Action<TransitionObject> TransitionCompletedEvent;

    #endregion

    #region Transition implementation

    public bool isTransitionStarted { get; protected set; }

    public abstract bool IsTransitionCompleted();

    protected virtual void OnTransitionCompletedEvent(TransitionObject sender)
    {
        // Copying the delegate before the null check means the check and the call use the same
        // list, even if subscribers change in between.
        var e = TransitionCompletedEvent;
        if (e != null)
        {
            e(sender);
        }
    }

    public virtual void StartTransition()
    {
        isTransitionStarted = true;
    }

    public virtual void StopTransition()
    {
        isTransitionStarted = false;
    }

    #endregion
}
