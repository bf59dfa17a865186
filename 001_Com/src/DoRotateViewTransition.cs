/*
 * Rotates a transform's local Euler angles with DOTween around the angles captured in Initialize.
 * Ready starts at those angles plus viewReadyAnglesOffset and turns back to them; close starts at
 * them and turns to them plus viewClosedAnglesOffset.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class DoRotateViewTransition : DoTweenViewTransition
{
	public Transform	target;
	public Vector3		viewReadyAnglesOffset;
	public Vector3		viewClosedAnglesOffset;

	private Vector3		initialViewAngles;


	public override void Initialize (ViewController viewController)
	{
		base.Initialize(viewController);

		// With no target assigned, the controller's view transform is rotated.
		if(target == null)
		{
			target = viewController.view;
		}

		initialViewAngles = target.localEulerAngles;
	}

	public override IEnumerator TransitioningViewReady ()
	{
		isTransitioning = true;

		// E.g. captured angles (0,0,0) and a ready offset of (0,90,0) start the view at 90 degrees
		// on Y and turn it back to 0.
		target.localEulerAngles = initialViewAngles + viewReadyAnglesOffset;
		Vector3 targetViewAngles = initialViewAngles;

		Tween tween = target.DOLocalRotate (targetViewAngles, transitionReadyDuration)
			.SetEase(transitionReadyEaseType)
			.SetUpdate(updateType,isIndependentUpdate);
		yield return tween.WaitForCompletion ();
		
		isTransitioning = false;
	}

	public override IEnumerator TransitioningViewClosed ()
	{
		isTransitioning = true;


		target.localEulerAngles = initialViewAngles;
		Vector3 targetViewAngles = initialViewAngles + viewClosedAnglesOffset;

		Tween tween = target.DOLocalRotate (targetViewAngles, transitionClosedDuration)
			.SetEase(transitionClosedEaseType)
			.SetUpdate(updateType,isIndependentUpdate);
		yield return tween.WaitForCompletion ();

		isTransitioning = false;
	}
}
