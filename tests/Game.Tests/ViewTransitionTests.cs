/*
 * Builds bare views with SceneKit's BuildView for each transition kind and steps them frame by
 * frame through EngineHost, reading each view's ViewState. FramesUntil runs frames until its
 * condition holds and returns how many it took, which puts bounds on a transition's length. Every
 * test starts and ends with an engine reset, so views, Time.timeScale and input don't carry over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static SceneKit;
using ViewState = ViewController.ViewState;

/// <summary>
/// The screens' view framework: a view is shown and closed through its transitions over their
/// duration of frames, is locked meanwhile, and the view manager switches views as its stack says.
/// </summary>
[Collection("Engine")]
public class ViewTransitionTests : IDisposable
{
	public ViewTransitionTests() { EngineHost.Reset(); }
	public void Dispose() { EngineHost.Reset(); }

	[Theory]
	[InlineData("FadeCanvas")]
	[InlineData("FadeImage")]
	[InlineData("Rotate")]
	[InlineData("Scale")]
	[InlineData("Slide")]
	[InlineData("Animation")]
	[InlineData("Animator")]
	public void AViewIsReadyAfterItsTransitionsDurationAndClosesTheSameWay(string kind)
	{
		var v = BuildView(kind, 0.5f);   // 15 frames of 1/30 s

		v.controller.Show();
		Assert.Equal(ViewState.Transitioning, v.state);
		Assert.True(v.view.gameObject.activeSelf);
		EngineHost.RunFrames(7);
		Assert.Equal(ViewState.Transitioning, v.state);
		Assert.False(v.isOpen());
		// After 7 frames the view is still moving. The total must land between 15 and 19, which
		// leaves a few frames beyond the nominal 15 for starting and finishing.
		Assert.InRange(7 + FramesUntil(() => v.state == ViewState.Ready), 15, 19);
		Assert.True(v.isOpen());

		// Closing mirrors showing, and the object stays active until the close has ended.
		v.controller.Close();
		Assert.Equal(ViewState.Transitioning, v.state);
		EngineHost.RunFrames(7);
		Assert.Equal(ViewState.Transitioning, v.state);
		Assert.True(v.view.gameObject.activeSelf);
		Assert.InRange(7 + FramesUntil(() => v.state == ViewState.Closed), 15, 19);
		Assert.True(v.isClosed());
		Assert.False(v.view.gameObject.activeSelf);
	}

	[Fact]
	public void WhileTransitioningAViewIsLockedAndIgnoresShowAndClose()
	{
		var v = BuildView("FadeCanvas");
		var group = v.controller.GetComponent<CanvasGroup>();
		// The CanvasGroup is assigned so that the lock shows up as interactable being false.
		v.controller.viewCanvasGroup = group;
		var events = new List<string>();
		v.controller.ViewStartShowingEvent += () => events.Add("showing");
		v.controller.ViewReadyEvent += () => events.Add("ready");
		v.controller.ViewStartClosingEvent += () => events.Add("closing");
		v.controller.ViewClosedEvent += () => events.Add("closed");

		v.controller.Show();
		Assert.True(v.controller.isLocked);
		Assert.False(group.interactable);
		// The Close and Show made during the show are ignored, so the view still ends Ready and no
		// closing event fires yet.
		v.controller.Close();
		v.controller.Show();
		FramesUntil(() => v.state == ViewState.Ready);
		Assert.False(v.controller.isLocked);
		Assert.True(group.interactable);

		// Once the view is Ready, Show does nothing and the first Close starts closing. The second
		// Close and the later Show are ignored, leaving one event of each kind, in order.
		v.controller.Show();
		v.controller.Close();
		v.controller.Close();
		v.controller.Show();
		FramesUntil(() => v.state == ViewState.Closed);
		Assert.Equal(new[] { "showing", "ready", "closing", "closed" }, events);
	}

	[Theory]
	[InlineData(true, ViewState.Ready)]
	[InlineData(false, ViewState.Transitioning)]
	public void WithTimeStoppedOnlyAnIndependentTransitionFinishes(bool independent, ViewState after)
	{
		var v = BuildView("Slide");
		v.controller.GetComponent<DoSlideViewTransition>().isIndependentUpdate = independent;
		// Time stops only after the view is built. Only a slide with isIndependentUpdate runs on
		// unscaled time and reaches Ready within 30 frames.
		Time.timeScale = 0f;

		v.controller.Show();
		EngineHost.RunFrames(30);

		Assert.Equal(after, v.state);
	}

	[Theory]
	[InlineData(false, 1f, 30, ViewState.Closed)]
	[InlineData(false, 0f, 60, ViewState.Ready)]
	[InlineData(true, 0f, 30, ViewState.Closed)]
	public void AnAutoClosingViewClosesAfterItsDelayInGameOrRealTime(bool realtime, float timeScale, int frames, ViewState after)
	{
		// With no transition, Show makes the view Ready at once. The 0.5 s delay is 15 frames: at
		// scale 1, 30 frames close the view; at scale 0, game time never passes, so it stays Ready
		// after 60 frames unless the delay is counted in real time.
		var v = BuildView("FadeCanvas", 0f);
		v.controller.hasViewTransition = false;
		v.controller.autoClose = true;
		v.controller.autoCloseDelay = 0.5f;
		v.controller.autoCloseDelayInRealtime = realtime;
		Time.timeScale = timeScale;

		v.controller.Show();
		Assert.Equal(ViewState.Ready, v.state);
		EngineHost.RunFrames(frames);

		Assert.Equal(after, v.state);
	}

	[Fact]
	public void TheManagerSwitchesOnlyFromAViewThatCanCloseAndGoesBackThroughItsStack()
	{
		var a = BuildView("Slide");
		var b = BuildView("Scale");
		var manager = Build("UIViewManager", go => go.Add<UIViewManager>(m => m.startupViewController = a.controller)).GetComponent<UIViewManager>();

		// The manager's first frame starts showing its startup view. A switch made while that view
		// is transitioning is refused, so b stays closed and a stays current.
		EngineHost.RunFrame();
		Assert.Equal(ViewState.Transitioning, a.state);
		manager.SwitchView(b.controller);
		Assert.Equal(ViewState.Closed, b.state);
		Assert.Same(a.controller, manager.GetCurrentView());

		FramesUntil(() => a.state == ViewState.Ready);
		manager.SwitchView(b.controller);
		FramesUntil(() => a.state == ViewState.Closed && b.state == ViewState.Ready);
		// Each switch records the view it left, so going back twice returns to b and then to a,
		// after which there is no previous view.
		manager.SwitchView(a.controller);
		FramesUntil(() => a.state == ViewState.Ready && b.state == ViewState.Closed);

		manager.SwitchToPreviousView();
		FramesUntil(() => a.state == ViewState.Closed && b.state == ViewState.Ready);
		Assert.Same(b.controller, manager.GetCurrentView());
		manager.SwitchToPreviousView();
		FramesUntil(() => a.state == ViewState.Ready && b.state == ViewState.Closed);
		Assert.Same(a.controller, manager.GetCurrentView());
		Assert.Null(manager.GetPreviousView());
	}

	[Fact]
	public void TheTestKeyShowsTheView()
	{
		var v = BuildView("Scale");
		Build("TestUI", go => go.Add<TestUI>(t => t.viewController = v.controller));

		EngineHost.RunFrame();
		Assert.Equal(ViewState.Closed, v.state);
		// The view stays closed until the U key is pressed; on the following frame TestUI starts
		// showing it.
		Input.PressKey(KeyCode.U);
		EngineHost.RunFrame();

		Assert.Equal(ViewState.Transitioning, v.state);
	}
}
