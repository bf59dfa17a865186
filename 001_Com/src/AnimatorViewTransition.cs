/*
 * Plays an Animator state by hash to show or close a view, holding isTransitioning true until
 * layer 0's current state reaches normalizedTime 1.
 */
using System.Collections;
using UnityEngine;

public class AnimatorViewTransition : ViewTransition
{
	public Animator				animator;
	public string				readyStateName;
	public string				closeStateName;

	public override IEnumerator TransitioningViewReady ()
	{
		return StartTransition(readyStateName);
	}

	public override System.Collections.IEnumerator TransitioningViewClosed ()
	{
		return StartTransition(closeStateName);
	}

	private IEnumerator StartTransition(string stateName)
	{
		isTransitioning = true;

		int stateHash = Animator.StringToHash(stateName);
		animator.Play(stateHash);

		// The frame wait lets the Animator enter the new state before its state info is read.
		yield return null;
		while(animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}

		isTransitioning = false;
	}
}
