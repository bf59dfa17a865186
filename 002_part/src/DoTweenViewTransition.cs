/*
 * Holds the DOTween settings that the tween-based transitions share: update timing, plus a
 * separate duration and ease for the ready and closed tweens.
 */
using UnityEngine;
using DG.Tweening;

public abstract class DoTweenViewTransition : ViewTransition
{
    public UpdateType updateType;
    public bool isIndependentUpdate;
    public float transitionReadyDuration = 0.5f;
    public Ease transitionReadyEaseType = Ease.Linear;
    public float transitionClosedDuration = 0.5f;
    public Ease transitionClosedEaseType = Ease.Linear;
}
