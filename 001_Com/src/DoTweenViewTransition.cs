/*
 * DOTween settings shared by the tween transitions: ready and close duration and ease, update type
 * and timescale independence.
 */
using DG.Tweening;

public abstract class DoTweenViewTransition : ViewTransition
{
	public UpdateType		updateType;
    public bool             isIndependentUpdate;

	public float			transitionReadyDuration = 0.5f;
	public Ease				transitionReadyEaseType = Ease.Linear;

	public float			transitionClosedDuration = 0.5f;
	public Ease				transitionClosedEaseType = Ease.Linear;
}
