/*
 * Plays the ready or closed clip on a legacy Animation and holds isTransitioning true until the
 * component reports that nothing is playing.
 */
using System.Collections;
using UnityEngine;

public class AnimationViewTransition : ViewTransition
{
	public Animation	viewAnimation;
	public AnimationClip	viewReadyClip;
	public AnimationClip	viewClosedClip;

	public override IEnumerator TransitioningViewReady()
	{
		// Waits until the Animation stops playing anything.
		isTransitioning = true;
		// Play looks the clip up by name, so it must be added to viewAnimation under that name.
		viewAnimation.Play(viewReadyClip.name);
		while(viewAnimation.isPlaying)
		{
			yield return null;
		}
		isTransitioning = false;
	}

	public override IEnumerator TransitioningViewClosed ()
	{
		isTransitioning = true;
		viewAnimation.Play(viewClosedClip.name);
		while(viewAnimation.isPlaying)
		{
			yield return null;
		}
		isTransitioning = false;
	}
}
