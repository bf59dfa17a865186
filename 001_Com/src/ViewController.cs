/*
 * Drives a view through the Closed, Transitioning and Ready states. Show and Close start
 * coroutines that raise a start event and toggle the view object; with hasViewTransition set, they
 * lock the controller and run every ViewTransition on this object in parallel, polling each frame
 * until none reports isTransitioning, then set the end state and raise the ready or closed event.
 * CanShowView allows only Closed, and CanCloseView only Ready and unlocked. ShowImmediately and
 * CloseImmediately skip those checks and transitions.
 */
using UnityEngine;
using System;
using System.Collections;

public class ViewController : MonoBehaviour {
	public Transform view;
	/// <summary>
	/// Only sets the starting state to Ready; the view object is not activated by it.
	/// </summary>
	public bool isViewReadyInitially = false;

	public ViewTransition[] viewTransitions;

	public bool interactableWhileTransitioning = false;

	/// <summary>
	/// When false, Show and Close reach their end state within the same call, since their
	/// coroutines never yield.
	/// </summary>
	public bool hasViewTransition = true;

	/// <summary>
	/// When false, the view object's active flag is left untouched.
	/// </summary>
	public bool needToActivateDeactivateView = true;

	/// <summary>
	/// Once Ready, Close is called after autoCloseDelay seconds, in scaled or real time.
	/// </summary>
	public bool autoClose;
	public float autoCloseDelay = 1f;
	public bool autoCloseDelayInRealtime;
	
	/// <summary>
	/// Changes go through isLocked so that OnViewLockStateChanged fires only on a real change.
	/// </summary>
	private bool _isLocked = false;

	private ViewController.ViewState _viewState = ViewController.ViewState.Closed;

	public ViewController.ViewState viewState {
		get { return _viewState; }
		protected set { _viewState = value; }
	}

	public bool isLocked {
		get { return _isLocked;	}
		set {
			if (_isLocked != value) {
				_isLocked = value;
				OnViewLockStateChanged();
			}
		}
	}

	public event Action ViewStartShowingEvent;

	public event Action ViewReadyEvent;

	public event Action ViewStartClosingEvent;

	public event Action ViewClosedEvent;

	public enum ViewState {
		Closed,
		Ready,
		Transitioning
	}

	protected bool isInitialized = false;

	protected virtual void Awake () {
		if (isViewReadyInitially) {
			viewState = ViewController.ViewState.Ready;
		}

		// The flag keeps Initialize to one run whether Awake or Show reaches it first.
		if (!isInitialized) {
			Initialize();
		}
	}

	protected virtual void Initialize () {
		isInitialized = true;
		
		// Replaces any array assigned in the inspector with this object's ViewTransition
		// components, and hands each one this controller.
		viewTransitions = GetComponents<ViewTransition>();
		if (viewTransitions != null) {
			foreach (ViewTransition viewTransition in viewTransitions) {
				viewTransition.Initialize(this);
			}
		}
	}

	public virtual void Show () {
		if (!CanShowView()) return;
		
		// Coroutines cannot start on an inactive object, so it is activated first.
		gameObject.SetActive(true);

		if (!isInitialized) {
			Initialize();
		}

		StartCoroutine(ShowingView());
	}

	public virtual void Close () {
		if (!CanCloseView()) return;
		
		gameObject.SetActive(true);

		StartCoroutine(ClosingView());
	}

	/// <summary>
	/// Bypasses CanShowView, the transitions and the start event.
	/// </summary>
	public void ShowImmediately () {
		ActivateView();
		
		viewState = ViewController.ViewState.Ready;
		OnViewReady();
	}

	public void CloseImmediately () {
		// The closed event fires before the view is deactivated, the same order as in ClosingView.
		viewState = ViewController.ViewState.Closed;
		
		OnViewClosed();
		DeactivateView();
	}

	public virtual bool CanShowView () {
		if (viewState != ViewController.ViewState.Closed) return false;
		
		return true;
	}

	public virtual bool CanCloseView () {
		// Ready only, so closing mid-transition or while already closed is refused.
		if (viewState != ViewController.ViewState.Ready) return false;
		if (isLocked) return false;
		
		return true;
	}

	protected virtual void ActivateView () {
		if (needToActivateDeactivateView && view != null) {
			view.gameObject.SetActive(true);
		}
	}

	protected virtual void DeactivateView () {
		if (needToActivateDeactivateView && view != null) {
			view.gameObject.SetActive(false);
		}
	}

	protected virtual IEnumerator ShowingView () {
		RaiseViewStartShowingEvent();
		
		ActivateView();
		
		if (hasViewTransition) {
			viewState = ViewController.ViewState.Transitioning;
			// The lock is released while the state is still Transitioning; Ready is set only
			// afterwards.
			isLocked = true;
			yield return StartCoroutine(TransitioningViewReady());
			isLocked = false;
		}

		viewState = ViewController.ViewState.Ready;
		OnViewReady();
	}

	protected virtual IEnumerator ClosingView () {
		RaiseViewStartClosingEvent();
		
		if (hasViewTransition) {
			viewState = ViewController.ViewState.Transitioning;
			isLocked = true;
			yield return StartCoroutine(TransitioningViewClosed());
			isLocked = false;
		}
		
		viewState = ViewController.ViewState.Closed;
		OnViewClosed();
		
		DeactivateView();
	}

	protected virtual IEnumerator TransitioningViewReady () {
		if (viewTransitions != null && viewTransitions.Length > 0) {

			foreach (ViewTransition transition in viewTransitions) {
				StartCoroutine(transition.TransitioningViewReady());
			}

			bool isTransitioning = true;
			// The loop yields at least one frame even if every transition finished on starting.
			while (isTransitioning) {
				isTransitioning = false;
				foreach (ViewTransition transition in viewTransitions) {
					if (transition.isTransitioning) {
						isTransitioning = true;
						break;
					}
				}
				yield return null;
			}
		} else {
			// With no transitions, Ready still comes one frame later.
			yield return null;
		}
	}

	protected virtual IEnumerator TransitioningViewClosed () {
		if (viewTransitions != null && viewTransitions.Length > 0) {
			
			foreach (ViewTransition transition in viewTransitions) {
				StartCoroutine(transition.TransitioningViewClosed());
			}
			
			bool isTransitioning = true;
			while (isTransitioning) {
				isTransitioning = false;
				foreach (ViewTransition transition in viewTransitions) {
					if (transition.isTransitioning) {
						isTransitioning = true;
						break;
					}
				}
				yield return null;
			}
		} else {
			yield return null;
		}
	}
	
	protected virtual void OnViewLockStateChanged() {}

	protected virtual void OnViewReady () {
		RaiseViewReadyEvent();

		// A new timer starts each time the view becomes Ready; its Close only goes ahead if
		// CanCloseView still allows it.
		if (autoClose) {
			StartCoroutine(AutoClose(autoCloseDelay, autoCloseDelayInRealtime));
		}
	}

	protected virtual void OnViewClosed () {
		RaiseViewClosedEvent();
	}
	
	private IEnumerator AutoClose (float delay, bool delayInRealtime) {
		if (delayInRealtime) {
			yield return new WaitForSecondsRealtime(delay);			
		}
		else {
			yield return new WaitForSeconds(delay);
		}

		Close();
	}

	protected void RaiseViewStartShowingEvent () {
		Action handler = ViewStartShowingEvent;
		if (handler != null) handler();
	}

	protected void RaiseViewReadyEvent () {
		Action handler = ViewReadyEvent;
		if (handler != null) handler();
	}

	protected void RaiseViewStartClosingEvent () {
		Action handler = ViewStartClosingEvent;
		if (handler != null) handler();
	}

	protected void RaiseViewClosedEvent () {
		Action handler = ViewClosedEvent;
		if (handler != null) handler();
	}

	/// <summary>
	/// Checks once per frame, for use with yield return in another coroutine.
	/// </summary>
	public IEnumerator WaitForReady () {
		while (viewState != ViewController.ViewState.Ready) {
			yield return null;
		}
	}

	public IEnumerator WaitForClosed () {
		while (viewState != ViewController.ViewState.Closed) {
			yield return null;
		}
	}
}
