/*
 * Each test builds a bare list with SceneKit.BuildList from an item count, an item size and a view
 * size, plus an optional setup of the list. It then drives the list with simulated touches, mouse
 * input or direct scroll calls, running frames until the scroll or snap settles. Item positions
 * are checked in world units, within 0.01, against what the layout must produce. The engine is
 * reset both before and after each test, so lists and input do not carry over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static SceneKit;

/// <summary>
/// The item lists: a list lays its items out, scrolls by a drag or to an item, snaps to the nearest
/// item it may snap to, and its view controller turns a tap on an item into a selection.
/// </summary>
[Collection("Engine")]
public class ItemListTests : IDisposable
{
	public ItemListTests() { EngineHost.Reset(); }
	public void Dispose() { EngineHost.Reset(); }

	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.01f, expected + 0.01f); }
	/// <summary>
	/// Checks only x and y, each within Near's 0.01 tolerance.
	/// </summary>
	static void At(ListItem item, float x, float y) { Near(x, item.transform.position.x); Near(y, item.transform.position.y); }

	/// <summary>
	/// Subscribes to the viewer's ItemSelectedEvent and returns the list it fills. The pairs hold
	/// each selected or refused item with its flag, in the order the events arrive.
	/// </summary>
	static List<(IListItem, bool)> Selections(ItemListViewController viewer)
	{
		var selections = new List<(IListItem, bool)>();
		viewer.ItemSelectedEvent += (item, selected) => selections.Add((item, selected));
		return selections;
	}

	[Fact]
	public void ASlideListIsDraggedToAnItemSnapsToItAndATapSelectsIt()
	{
		// Four 2-by-1 items are laid 3 units apart from 0 to 9 in a 6-by-2 view, and the list
		// snaps to the nearest item.
		var l = BuildList<SlideItemList>(4, new Vector2(2f, 1f), new Vector2(6f, 2f), list => list.snapToNearestItem = true);
		int snaps = 0;
		l.list.SnapCompletedEvent += () => snaps++;
		var selections = Selections(l.viewer);
		EngineHost.RunFrames(30);
		At(l.items[0], 0f, 0f);
		At(l.items[3], 9f, 0f);

		Touch(TouchPhase.Began, 0f, 0f);
		Touch(TouchPhase.Moved, -2.5f, 0f);
		Touch(TouchPhase.Stationary, -2.5f, 0f);
		// Dragging 2.5 units left scrolls the list by 2.5 while the finger is held.
		Near(2.5f, l.list.scrollAmount);
		Touch(TouchPhase.Ended, -2.5f, 0f);
		// Calling SetTouches with no arguments clears the touches, so the list sees the finger
		// lifted.
		Input.SetTouches();
		FramesUntil(() => snaps == 1);
		EngineHost.RunFrames(30);

		// After the release, the amount 2.5 is nearer to item 1's 3 than to item 0's 0, so the
		// snap ends at 3 with item 1 at the origin.
		Assert.Equal(3f, l.list.scrollAmount);
		Assert.Same(l.items[1], l.list.GetCurrentItem());
		At(l.items[1], 0f, 0f);
		At(l.items[0], -3f, 0f);

		Tap(0f, 0f);
		Assert.True(l.items[1].isSelected);
		Assert.Equal(new[] { ((IListItem)l.items[1], true) }, selections);
	}

	[Fact]
	public void AStackListScrollsToAnItemButNotPastItsEnd()
	{
		// The stack list lays five items 3 units apart, from -2 to 10.
		var l = BuildList<StackItemList>(5, new Vector2(2f, 1f), new Vector2(6f, 2f));
		EngineHost.RunFrames(30);
		At(l.items[0], -2f, 0f);
		At(l.items[4], 10f, 0f);

		l.list.SetScrollAmountAt(2);
		EngineHost.RunFrames(30);
		At(l.items[2], -2f, 0f);

		// Scrolling to item 4 would need 12, but the list's end caps the amount at 8, which leaves
		// item 4 at x 2 instead of -2.
		l.list.SetScrollAmountAt(4);
		EngineHost.RunFrames(30);
		Assert.Equal(8f, l.list.scrollAmount);
		At(l.items[4], 2f, 0f);
		Tap(2f, 0f);
		Assert.True(l.items[4].isSelected);
	}

	[Fact]
	public void AGridListScrolledPastItsEndSnapsBackToItsLastLine()
	{
		// In a vertical grid, seven 1-by-1 items fill rows of three at x -2, 0 and 2, with the
		// rows 2 units apart. Item 6 starts the third row at y 4, which is the last line.
		var l = BuildList<GridItemList>(7, Vector2.one, new Vector2(5f, 1f), list => { list.orientation = ListItemsOrientation.Vertical; list.snapToNearestItem = true; });
		int snaps = 0;
		l.list.SnapCompletedEvent += () => snaps++;
		EngineHost.RunFrames(30);
		At(l.items[0], -2f, 0f);
		At(l.items[5], 2f, 2f);
		At(l.items[6], -2f, 4f);

		l.scrolling.SetScrollAmount(new Vector3(0f, 5.5f, 0f));
		FramesUntil(() => snaps == 1);
		EngineHost.RunFrames(30);

		// The amount of 5.5, past the last line's 4, snaps back to 4, bringing item 6 up to y 0.
		Assert.Equal(4f, l.list.scrollAmount);
		At(l.items[6], -2f, 0f);
		Tap(-2f, 0f);
		Assert.True(l.items[6].isSelected);

		// At a snap speed of 60, the same snap back completes within a single frame.
		l.list.snapSpeed = 60f;
		l.scrolling.SetScrollAmount(new Vector3(0f, 5.5f, 0f));
		EngineHost.RunFrame();
		Assert.Equal(4f, l.list.scrollAmount);
	}

	[Fact]
	public void AWrapListWrapsItsItemsRoundAndSnapsToTheNearestItemAcrossTheSeam()
	{
		// Four 1-by-1 items are laid 2 units apart, so a full wrap is 8 units long.
		var l = BuildList<WrapItemList>(4, Vector2.one, new Vector2(8f, 2f), list => list.snapToNearestItem = true);
		EngineHost.RunFrames(5);

		l.scrolling.SetScrollAmount(new Vector3(3.3f, 0f, 0f));
		EngineHost.RunFrame();
		Assert.InRange(l.list.scrollAmount, 3.3f, 4f);
		EngineHost.RunFrames(60);

		// An amount of 3.3 snaps up to 4, which is reported as -4 across the seam, with item 2 at
		// the origin and the other items wrapped around it.
		Assert.Equal(-4f, l.list.scrollAmount);
		Assert.Same(l.items[2], l.list.GetCurrentItem());
		At(l.items[2], 0f, 0f);
		At(l.items[3], 2f, 0f);
		At(l.items[0], -4f, 0f);
		At(l.items[1], -2f, 0f);
	}

	[Fact]
	public void AWrapListWhoseLastItemsCannotSnapSnapsToItsFirstItemFromJustBeforeIt()
	{
		var l = BuildList<WrapItemList>(4, Vector2.one, new Vector2(8f, 2f), list => list.snapToNearestItem = true);
		// With items 2 and 3 unable to snap, an amount of -1.2 just before item 0 has to snap
		// across the seam to item 0 at 0.
		l.items[2].snappable = l.items[3].snappable = false;
		EngineHost.RunFrames(5);

		l.scrolling.SetScrollAmount(new Vector3(-1.2f, 0f, 0f));
		EngineHost.RunFrames(60);

		Assert.Equal(0f, l.list.scrollAmount);
		Assert.Same(l.items[0], l.list.GetCurrentItem());
	}

	[Fact]
	public void AListOfNoItemsShowsNoneAndATapSelectsNothing()
	{
		var l = BuildList<SlideItemList>(0, Vector2.one, new Vector2(6f, 2f), list => list.snapToNearestItem = true);
		var selections = Selections(l.viewer);

		EngineHost.RunFrames(5);
		// A tap on the empty list must report no selection.
		Tap(0f, 0f);

		Assert.Equal(0, l.list.GetListItemsCount());
		Assert.Equal(0, l.list.itemsContainer.childCount);
		Assert.Null(l.list.GetCurrentItem());
		Assert.Empty(selections);
	}

	[Fact]
	public void OnlyAPressAndReleaseOnTheSameItemSelectsItAndARefusalIsReportedOnceSomethingIsSelected()
	{
		var l = BuildList<SlideItemList>(3, new Vector2(2f, 1f), new Vector2(9f, 2f));
		// Item 2 refuses selection, so tapping it shows when a refusal is reported.
		l.items[2].selectable = false;
		var selections = Selections(l.viewer);
		EngineHost.RunFrames(30);

		Tap(6f, 0f);
		// A refusal with nothing selected yet reports nothing.
		Assert.Empty(selections);

		Input.mousePosition = ScreenPoint(0f, 0f);
		Input.PressMouseButton(0);
		EngineHost.RunFrames(2);
		Assert.True(l.items[0].isPressed);
		// Moving the held pointer 3 units off item 0 must end its press, so the release there
		// selects nothing.
		Input.mousePosition = ScreenPoint(0f, 3f);
		EngineHost.RunFrame();
		Assert.False(l.items[0].isPressed);
		Input.ReleaseMouseButton(0);
		EngineHost.RunFrame();
		// A press away from item 0 released on it must not select it either.
		PressAndReleaseElsewhere(0f, 3f, 0f, 0f);
		Assert.False(l.items[0].isSelected);
		Assert.Empty(selections);

		Tap(3f, 0f);
		Tap(0f, 0f);
		Tap(6f, 0f);
		Assert.False(l.items[1].isSelected);
		Assert.True(l.items[0].isSelected);
		// Tapping item 0 deselects item 1 without a (item 1, false) entry being reported. The
		// later tap on item 2 is refused and reported as (item 2, false) because item 0 is
		// selected.
		Assert.Equal(new[] { ((IListItem)l.items[1], true), (l.items[0], true), (l.items[2], false) }, selections);
	}

	[Fact]
	public void ADragReleasedPastTheEndFlingsNoFurtherAndBouncesBack()
	{
		var l = BuildList<SlideItemList>(3, new Vector2(2f, 1f), new Vector2(6f, 2f));
		EngineHost.RunFrames(5);

		Touch(TouchPhase.Began, 0f, 0f);
		// The drag moves 8 units left, past the end of three items spaced 3 apart, where the
		// scroll amount can go no further than 6.
		for (int i = 1; i <= 4; i++) Touch(TouchPhase.Moved, -2f * i, 0f);
		Touch(TouchPhase.Ended, -8f, 0f);
		Input.SetTouches();

		// The release past the end leaves no fling velocity, and the list must then bounce back to
		// within 6.01.
		Assert.Equal(Vector3.zero, l.scrolling.scrollVelocity);
		FramesUntil(() => l.list.scrollAmount < 6.01f);
	}
}
