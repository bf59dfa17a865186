/*
 * Base for a show or hide effect that a ViewController on the same object finds, initializes with
 * itself and runs.
 */
using UnityEngine;
using System.Collections;

public abstract class ViewTransition : MonoBehaviour {
	public ViewController viewController {get; protected set;}

	/// <summary>
	/// The controller keeps waiting while this reads true.
	/// </summary>
	public bool isTransitioning {get; protected set;}

	public virtual void Initialize (ViewController viewController) {
		this.viewController = viewController;
	}

	public abstract IEnumerator TransitioningViewReady ();

	public abstract IEnumerator TransitioningViewClosed ();
}
