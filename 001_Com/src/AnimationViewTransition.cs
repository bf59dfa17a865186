using System.Collections;
using UnityEngine;

public class AnimationViewTransition : ViewTransition
{
	public Animation	viewAnimation;
	public AnimationClip	viewReadyClip;
	public AnimationClip	viewClosedClip;

	public override IEnumerator TransitioningViewReady()
	{
		// Waits until the Animation stops playing anything. This does not set isTransitioning.
		viewAnimation.Play(viewReadyClip.name);
		while(viewAnimation.isPlaying)
		{
			yield return null;
		}
	}

	public override IEnumerator TransitioningViewClosed ()
	{
		viewAnimation.Play(viewClosedClip.name);
		while(viewAnimation.isPlaying)
		{
			yield return null;
		}
	}
}
