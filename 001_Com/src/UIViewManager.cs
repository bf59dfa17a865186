/*
 * Keeps the open views as a navigation stack: SwitchView shows a view and pushes it, optionally
 * closing the current top first, and SwitchToPreviousView closes and pops the top, then shows the
 * one beneath. Each step asks the views' CanShowView and CanCloseView first and stops without
 * change if one refuses.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIViewManager : Singleton<UIViewManager> {
	public UIViewController startupViewController;

	/// <summary>
	/// The last element is the current view; earlier entries stay listed after being closed and are
	/// shown again when going back.
	/// </summary>
	private List<UIViewController> viewControllerStacks = new List<UIViewController>();
	
	private void Start () {
		if (startupViewController != null) {
			SwitchView(startupViewController);
		}
	}

	public UIViewController GetPreviousView () {
		if (viewControllerStacks.Count > 1) {
			return viewControllerStacks[viewControllerStacks.Count - 2];
		}
		return null;
	}

	public UIViewController GetCurrentView () {
		if (viewControllerStacks.Count > 0) {
			return viewControllerStacks[viewControllerStacks.Count - 1];
		}
		return null;
	}

	public void SwitchView (UIViewController viewController, bool closeCurrentView = true) {
		// With closeCurrentView false, the current view stays open below the new one.
		if (!viewController.CanShowView()) return;
		
		UIViewController currentViewController = GetCurrentView();
		if (currentViewController != null && closeCurrentView) {
			if (!currentViewController.CanCloseView()) return;
			
			currentViewController.Close();
		}

		viewController.Show();
		viewControllerStacks.Add(viewController);
	}

	public void SwitchToPreviousView () {
		// At least two entries are needed, so the first view pushed is never popped.
		if (viewControllerStacks.Count < 2) return;
		
		UIViewController previousViewController = GetPreviousView();
		if (previousViewController != null) {
			if (!previousViewController.CanShowView()) return;
		}

		UIViewController currentViewController = GetCurrentView();
		if (currentViewController != null) {
			if (!currentViewController.CanCloseView()) return;
		}
		
		currentViewController.Close();
		viewControllerStacks.RemoveAt(viewControllerStacks.Count - 1);
		
		previousViewController.Show();
	}
}
