/*
 * Lays items out in one row or column and converts between a float scroll offset and item indices,
 * so the base list can snap to items. The snap target is targetItemIndex when SnapToItem has set
 * it, and otherwise the snappable item nearest the offset. With enableQuickSlideSnap, a drag that
 * ends with enough movement along the axis jumps to the next snappable item that way, and touching
 * the scroll area clears any such target. currentItemIndex is refreshed by ArrangeItems and when a
 * snap completes.
 */
using System;
using UnityEngine;

public class SlideItemList : ItemList {
#region Properties
	public bool enableQuickSlideSnap;
	public float itemsGap = 1f;
	public float minDragPositionDeltaForSlideSnap = 0.2f;
#endregion

#region Fields
	protected int currentItemIndex;
	/// <summary>
	/// Null means no explicit target, so snapping falls back to the nearest snappable item.
	/// </summary>
	protected int? targetItemIndex;
	protected int snappedItemIndex;
#endregion

#region Unity Lifecycle
	protected override void OnEnable() {
		base.OnEnable();

		if (scrollingController != null) {
			// Removing first keeps repeated enables from subscribing twice.
			scrollingController.DragEndedEvent -= OnScrollingControllerDragEnded;
			scrollingController.DragEndedEvent += OnScrollingControllerDragEnded;
		}
	}

	protected override void OnDisable() {
		base.OnDisable();

		if (scrollingController != null) {
			scrollingController.DragEndedEvent -= OnScrollingControllerDragEnded;
		}
	}

	protected override void Update() {
		if (scrollingController != null) {
			if (scrollingController.isStartDragOnScrollArea || scrollingController.isDragging) {
				targetItemIndex = null;
			}
		}

		base.Update();
	}
#endregion

#region Public API
	public override void ArrangeItems(bool updateItemsPositionImmediately = false) {
		if (listItems.Count > 0) {
			Vector3 center = Vector3.zero;
			float itemCenterPosition = 0f;

			// Item 0's center starts at -scrollAmount, so the item whose offset equals
			// scrollAmount lands at the container origin.
			itemCenterPosition -= scrollAmount; // adjust

			IListItem item = null;
			int directionScale = !reversePositioningDirection ? 1 : -1;

			for (int i = 0; i < listItems.Count; i++) {
				item = listItems[i];

				if (i > 0) {
					// Centers are half of each neighbour's size plus half the gap apart: widths 2
					// and 4 with gap 1 put item 1's center at 1.5 + 2.5 = 4.
					itemCenterPosition += ((GetListItemSize(item) + itemsGap) / 2.0f);
				}

				if (orientation == ListItemsOrientation.Horizontal) {
					center.x = (itemCenterPosition * directionScale);
				} else if (orientation == ListItemsOrientation.Vertical) {
					center.y = (itemCenterPosition * directionScale);
				}

				Vector3 targetPosition = itemsContainer.TransformPoint(center);

				if (updateItemsPositionImmediately) {
					item.center = targetPosition;
				} else {
					item.center = Vector3.Lerp(item.center, targetPosition, itemPositioningDampingSpeed);
				}

				itemCenterPosition += ((GetListItemSize(item) + itemsGap) / 2.0f);
			}

			// Find current item based on scroll amount
			if (scrollAmount < 0f) {
				currentItemIndex = 0;
			} else if (scrollAmount > GetAvailableScrollAmount()) {
				currentItemIndex = listItems.Count - 1;
			}

			// The conversion itself returns 0 below zero and the last index past the end.
			currentItemIndex = ConvertScrollAmountToItemIndex(scrollAmount);
		}
	}
#endregion

#region Class inheritance
	protected override float CalculateListContentSize() {
		// Sizes plus the gaps between them: widths 2, 4 and 2 with gap 1 give 8 + 2 = 10.
		float listContentSize = 0f;

		if (listItems.Count > 0) {
			foreach (var item in listItems) {
				listContentSize += GetListItemSize(item);
			}

			listContentSize += itemsGap * (listItems.Count - 1);
		}

		return listContentSize;
	}

	protected override float GetAvailableScrollAmount() {
		float availableScrollAmount = 0f;

		if (listItems.Count > 0) {
			// Distance from the first center to the last, 10 - 1 - 1 = 8 for the example above,
			// never below 0.
			availableScrollAmount = CalculateListContentSize()
				- GetListItemSize(listItems[0]) / 2f
				- GetListItemSize(listItems[listItems.Count - 1]) / 2f;

			if (availableScrollAmount < 0f) {
				availableScrollAmount = 0f;
			}
		}

		return availableScrollAmount;
	}

	protected override float GetDesiredSnapScrollAmount() {
		if (targetItemIndex != null) {
			return ConvertItemIndexToScrollAmount(targetItemIndex.Value);
		}

		int nearestSnappableItemIndex = GetNearestSnappableItemIndex(scrollAmount);

		// With no snappable item the current offset is returned, so no snap movement happens.
		if (nearestSnappableItemIndex < 0 || nearestSnappableItemIndex >= listItems.Count) {
			return scrollAmount;
		}

		return ConvertItemIndexToScrollAmount(nearestSnappableItemIndex);
	}

	protected float GetListItemSize(IListItem item) {
		if (orientation == ListItemsOrientation.Horizontal) {
			return item.width;
		}
		if (orientation == ListItemsOrientation.Vertical) {
			return item.height;
		}

		return 0f;
	}

	/// <summary>
	/// Sums the center-to-center steps of the layout: index 2 of widths 2, 4, 2 gives 4 + 4 = 8,
	/// and an out-of-range index gives 0.
	/// </summary>
	protected virtual float ConvertItemIndexToScrollAmount(int itemIndex) {
		float scrollAmount = 0f;

		if (itemIndex >= 0 && itemIndex < listItems.Count) {
			for (int i = 1; i <= itemIndex; i++) {
				scrollAmount += ((GetListItemSize(listItems[i - 1]) + itemsGap) / 2f);
				scrollAmount += ((GetListItemSize(listItems[i]) + itemsGap) / 2f);
			}
		}

		return scrollAmount;
	}

	protected virtual int ConvertScrollAmountToItemIndex(float targetScrollAmount) {
		if (listItems.Count == 0) {
			return -1;
		}

		if (targetScrollAmount <= 0f) {
			return 0;
		}

		if (targetScrollAmount >= GetAvailableScrollAmount()) {
			return listItems.Count - 1;
		}

		// Boundaries sit half a gap past each item's far edge: for widths 2, 4, 2 with gap 1 they
		// are 1.5 and 6.5, so an offset of 5 maps to item 1.
		float currentItemStartPosition = (GetListItemSize(listItems[0]) + itemsGap) / 2f;

		for (int i = 0; i < listItems.Count; i++) {
			if (i == listItems.Count - 1) {
				return i;
			}

			if (targetScrollAmount <= currentItemStartPosition) {
				return i;
			}

			currentItemStartPosition += (GetListItemSize(listItems[i + 1]) + itemsGap);
		}

		return -1;
	}

	/// <summary>
	/// Sections run from one snappable item's far edge to the next snappable item's near edge, and
	/// the earlier item wins when the offset is at or before a section's middle. With widths 2, 4,
	/// 2, gap 1 and all items snappable, the middles are 1.5 and 6.5.
	/// </summary>
	protected virtual int GetNearestSnappableItemIndex(float targetScrollAmount) {
		if (listItems.Count == 0) {
			return -1;
		}

		// A single item is returned whether or not it can snap.
		if (listItems.Count == 1) {
			return 0;
		}

		bool hasAnySnappableItem = false;
		for (int i = 0; i < listItems.Count; i++) {
			if (listItems[i].canSnap) {
				hasAnySnappableItem = true;
				break;
			}
		}

		if (!hasAnySnappableItem) {
			return -1;
		}

		// calculate from first item to find current available sections
		float currentSectionBeginning = -GetListItemSize(listItems[0]) / 2f;
		float currentSectionEnd = 0f;
		int startItemIndex = 0;
		int endItemIndex = 0;

		while (true) {
			// find the current section beginning from startItemIndex
			for (; startItemIndex < listItems.Count; startItemIndex++) {
				currentSectionBeginning += GetListItemSize(listItems[startItemIndex]);

				if (listItems[startItemIndex].canSnap) {
					break;
				} else {
					currentSectionBeginning += itemsGap;
				}
			}

			// find the current section end from endItemIndex
			currentSectionEnd = currentSectionBeginning;

			// Reaching the end with no later snappable item means the offset lies past every
			// middle checked, so this start item is the nearest.
			for (endItemIndex = startItemIndex; endItemIndex < listItems.Count;) {
				endItemIndex++;

				if (endItemIndex >= listItems.Count) {
					return startItemIndex;
				}

				currentSectionEnd += itemsGap;

				if (listItems[endItemIndex].canSnap) {
					break;
				} else {
					currentSectionEnd += GetListItemSize(listItems[endItemIndex]);
				}
			}

			float distanceForSnappableItem = (currentSectionBeginning + currentSectionEnd) / 2f;

			if (targetScrollAmount <= distanceForSnappableItem) {
				// snap to the start item of the nearest section
				return startItemIndex;
			} else {
				currentSectionBeginning = currentSectionEnd;
				startItemIndex = endItemIndex;
			}
		}
	}

	protected void SnapToItem(int itemIndex) {
		if (itemIndex >= 0 && itemIndex < listItems.Count) {
			// Stopping the scroller keeps leftover momentum from moving the offset while snapping;
			// an index out of range, such as -1 from a failed search, does nothing.
			isSnapping = true;
			targetItemIndex = itemIndex;

			if (scrollingController != null) {
				scrollingController.Stop();
			}
		}
	}

	public override void RemoveAt(int itemIndex) {
		if (itemIndex >= 0 && itemIndex < listItems.Count) {
			// Removing the current last item snaps to the one before it; with a single item, the
			// call with -1 is ignored.
			if (itemIndex == listItems.Count - 1 && currentItemIndex == itemIndex) {
				SnapToItem(itemIndex - 1);
			}

			listItems.RemoveAt(itemIndex);
		}
	}
#endregion

#region Event Functions
	protected void OnScrollingControllerDragEnded(Vector3 dragPositionDelta) {
		if (enableQuickSlideSnap) {
			float dragPosition = 0f;

			if (orientation == ListItemsOrientation.Horizontal) {
				dragPosition = dragPositionDelta.x;
			} else if (orientation == ListItemsOrientation.Vertical) {
				dragPosition = dragPositionDelta.y;
			}

			bool isFindSnappableItem = false;
			int searchDirection = 1;

			// Movement beyond the threshold along the list axis searches from the neighbour of the
			// current item on the side given by the delta's sign.
			if (Mathf.Abs(dragPosition) > minDragPositionDeltaForSlideSnap) {
				isFindSnappableItem = true;
				searchDirection = (int)Mathf.Sign(dragPosition);
			}

			if (isFindSnappableItem) {
				int snappableItemIndex = TryFindSnappableItemIndex(currentItemIndex + searchDirection, searchDirection);
				SnapToItem(snappableItemIndex);
			}
		}
	}

	protected virtual int TryFindSnappableItemIndex(int startItemIndex, int searchDirection) {
		// Only the sign of searchDirection matters; a start index outside the list returns -1 at
		// once.
		if (searchDirection < 0) {
			searchDirection = -1;
		} else {
			searchDirection = 1;
		}

		// search for snappable item in order, starts from startItemIndex
		// returns -1 if no snappable item found
		for (int i = startItemIndex; i >= 0 && i < listItems.Count; i += searchDirection) {
			if (listItems[i].canSnap) {
				return i;
			}
		}

		return -1;
	}
#endregion
#region Overrides

	public IListItem GetCurrentItem() {
		if (listItems == null ||  listItems.Count == 0) {
			return null;
		}

		if (currentItemIndex < 0 || currentItemIndex >= listItems.Count) {
			return null;
		}

		return listItems[currentItemIndex];
	}

	protected override void RaiseSnapCompletedEvent() {
		// The index is recomputed from the settled offset before the base method runs.
		currentItemIndex = ConvertScrollAmountToItemIndex(scrollAmount);
		base.RaiseSnapCompletedEvent();
	}

#endregion
}
