/*
 * Turns the sliding list into a loop. The scrolling controller is set to wrap, its bounds span
 * plus and minus half the content length, and item positions, scroll amounts and snap distances
 * are wrapped into that range with MathHelper. Content length counts a gap after every item, so
 * the seam between the last and first item is as wide as any other gap. Snapping moves
 * scrollAmount toward its target with WrapLerp until the wrap distance falls below an epsilon.
 */
using UnityEngine;

public class WrapItemList : SlideItemList {

    protected override void Start()
    {
        // This is set before base.Start, so the controller is already in wrap mode when the base
        // start runs.
        if (scrollingController != null)
            scrollingController.boundsExceedingBehaviour = ScrollingController.BoundsExceedingBehaviour.Wrap;

        base.Start();
    }

    public override void UpdateScrollingControllerBounds()
    {
        if (scrollingController != null) {

            float listContentSize = CalculateListContentSize();
            if (orientation == ListItemsOrientation.Horizontal) {

                // Example: three items of size 2 with gap 1 give length 9, so the X range is -4.5
                // to 4.5.
                scrollingController.scrollAmountXMin = -listContentSize / 2f;
                scrollingController.scrollAmountXMax = listContentSize / 2f;

            } else if (orientation == ListItemsOrientation.Vertical) {

                scrollingController.scrollAmountYMin = -listContentSize / 2f;
                scrollingController.scrollAmountYMax = listContentSize / 2f;
            }
        }
    }

    public override void ArrangeItems(bool updateItemsPositionImmediately = false)
    {
        if (listItems.Count > 0) {

            Vector3 newItemPos = Vector3.zero;
            float scrollAmountPos = 0f;

            // At this point item 0's centre sits at minus the scroll amount, and later items step
            // from centre to centre by half of each neighbouring slot.
            scrollAmountPos -= scrollAmount;

            float listContentSize = CalculateListContentSize();

            IListItem item = null;
            int posDirection = reversePositioningDirection ? -1 : 1;
            for (int i = 0; i < listItems.Count; i++) {

                item = listItems[i];

                if (i > 0)
                    scrollAmountPos += (GetListItemSize(item) + itemsGap) / 2f;
                

                if (orientation == ListItemsOrientation.Horizontal) {

                    newItemPos.x = scrollAmountPos * posDirection;
                    // Positions that leave the half-length range are wrapped back into it.
                    newItemPos.x = MathHelper.Wrap(newItemPos.x, -listContentSize / 2f, listContentSize / 2f);

                } else if (orientation == ListItemsOrientation.Vertical) {

                    newItemPos.y = scrollAmountPos * posDirection;
                    newItemPos.y = MathHelper.Wrap(newItemPos.y, -listContentSize / 2f, listContentSize / 2f);
                }

                Vector3 targetPosition = itemsContainer.TransformPoint(newItemPos);

                if (updateItemsPositionImmediately)
                    item.center = targetPosition;
                else
                    item.center = Vector3.Lerp(item.center, targetPosition, itemPositioningDampingSpeed);

                scrollAmountPos += (GetListItemSize(item) + itemsGap) / 2f;
            }

            currentItemIndex = ConvertScrollAmountToItemIndex(scrollAmount);
        }
    }

    protected override float CalculateListContentSize()
    {
        float size = 0f;

        if (listItems.Count > 0) {

            // Counting a gap after the last item makes one full loop equal to stepping slot by
            // slot all the way around; sizes 2, 2, 2 with gap 1 give 9.
            foreach (IListItem item in listItems)
                size += GetListItemSize(item) + itemsGap;
        }

        return size;
    }

    protected override float GetAvailableScrollAmount()
    {
        // Wrap behaviour means scroll amount is not limited, since it always wraps back around
        return CalculateListContentSize();
    }

    protected override float ConvertItemIndexToScrollAmount(int itemIndex)
    {
        float scrollAmount = 0f;

        if (itemIndex >= 0 && itemIndex < listItems.Count) {

            // Sums centre-to-centre steps up to the requested item, then wraps the total. Example:
            // index 2 with sizes 2, 4, 2 and gap 1 gives (1.5 + 2.5) + (2.5 + 1.5) = 8. An index
            // outside the list skips the sum.
            for (int i = 1; i <= itemIndex; i++) {

                // half size
                scrollAmount += (GetListItemSize(listItems[i - 1]) + itemsGap) / 2f;

                // half size
                scrollAmount += (GetListItemSize(listItems[i]) + itemsGap) / 2f;
            }
        }

        float listContentSize = CalculateListContentSize();

        scrollAmount = MathHelper.Wrap(scrollAmount, -listContentSize / 2f, listContentSize / 2f);

        return scrollAmount;
    }

    protected override int ConvertScrollAmountToItemIndex(float targetScrollAmount)
    {
        if (listItems.Count == 0)
            return -1;

        float _targetScrollAmount = targetScrollAmount;

        // If scroll amount is negative, wrap around and add up so that it is correctly counted
        if (_targetScrollAmount < 0f)
            _targetScrollAmount += CalculateListContentSize();

        // Boundaries lie halfway between neighbouring centres, and the first boundary at or past
        // the target picks the item. Past the last boundary, the target belongs to item 0 across
        // the seam. Example: sizes 2, 2, 2 with gap 1 give boundaries 1.5, 4.5 and 7.5, so target
        // 5 returns 2, and target -1 becomes 8 and returns 0.
        float scrollAmountPos = (GetListItemSize(listItems[0]) + itemsGap) / 2f;

        for (int i = 0; i < listItems.Count; i++) {

            if (_targetScrollAmount <= scrollAmountPos)
                return i;

            if (i == listItems.Count - 1)
                return 0;

            scrollAmountPos += GetListItemSize(listItems[i + 1]) + itemsGap;
        }

        return -1;
    }

    protected override int GetNearestSnappableItemIndex(float targetScrollAmount)
    {
        if (listItems.Count == 0)
            return -1;

        // A lone item is returned without checking canSnap.
        if (listItems.Count == 1)
            return 0;

        float _targetScrollAmount = targetScrollAmount;

        // If scroll amount is negative, wrap around and add up so that it is correctly counted
        if (_targetScrollAmount < 0f)
            _targetScrollAmount += CalculateListContentSize();

        // Find a item that is allowed to snap, no need to do snap-calulations if there is no such item
        bool hasFoundSnappableItem = false;
        // This marks the first snappable item; the pair walk never returns it and leaves that case
        // to the wrap comparison.
        int foundItemIndex = -1;
        for (int i = 0; i < listItems.Count; i++) {
            if (listItems[i].canSnap) {

                hasFoundSnappableItem = true;
                foundItemIndex = i;

                break;
            }
        }

        if (!hasFoundSnappableItem)
            return -1;

        // Walk along neighbouring pairs of snappable items,
        // stopping at the first pair whose middle lies beyond the target scroll amount
        float scrollPosLeftEdge = -GetListItemSize(listItems[0]) / 2f;
        float scrollPosRightEdge = 0f;
        int leftEdgeItemIndex = 0;
        int rightEdgeItemIndex = 0;

        while (true) {

            for (int i = leftEdgeItemIndex; i < listItems.Count; i++) {

                // Adding an item's size moves from its leading edge to its trailing edge, so a
                // found snappable item leaves its trailing edge here.
                scrollPosLeftEdge += GetListItemSize(listItems[i]);

                if (listItems[i].canSnap) {
                    leftEdgeItemIndex = i;
                    break;
                }

                if (i < listItems.Count - 1)
                    scrollPosLeftEdge += itemsGap;
            }

            // Check if there's even any items left right of left edge
            scrollPosRightEdge = scrollPosLeftEdge;
            rightEdgeItemIndex = leftEdgeItemIndex;
            for (int i = leftEdgeItemIndex + 1; i < listItems.Count; i++) {

                // This ends at the leading edge of the next snappable item, past any non-snappable
                // items in between.
                scrollPosRightEdge += itemsGap;

                if (listItems[i].canSnap) {
                    rightEdgeItemIndex = i;
                    break;
                }

                scrollPosRightEdge += GetListItemSize(listItems[i]);
            }

            // When no snappable item follows, the walk has reached the end of the list.
            if (rightEdgeItemIndex <= leftEdgeItemIndex)
                break;

            // Example: three snappable items of size 2 with gap 1 give the pair (1, 2) edges 4 and
            // 5 and a middle of 4.5, so target 4 returns 1.
            float middlePosition = (scrollPosLeftEdge + scrollPosRightEdge) / 2f;
            if (_targetScrollAmount <= middlePosition) {

                if (leftEdgeItemIndex == foundItemIndex)
                    break;

                return leftEdgeItemIndex;
            }

            // Move the search to the right since we didn't find the item we are after
            scrollPosLeftEdge = scrollPosRightEdge;
            leftEdgeItemIndex = rightEdgeItemIndex;
        }

        // Compare the first and the last snappable items across the wrap point
        scrollPosLeftEdge = -GetListItemSize(listItems[0]) / 2f;
        // This is the trailing edge of the last item, one content length less the final gap,
        // measured from item 0's leading edge.
        scrollPosRightEdge = CalculateListContentSize() - itemsGap + scrollPosLeftEdge;
        leftEdgeItemIndex = 0;
        rightEdgeItemIndex = 0;

        for (int i = 0; i < listItems.Count; i++) {
            if (listItems[i].canSnap) {
                leftEdgeItemIndex = i;
                break;
            }
            // Skipping an item adds its full slot, so this ends at the leading edge of the first
            // snappable item.
            scrollPosLeftEdge += GetListItemSize(listItems[i]) + itemsGap;
        }

        for (int i = listItems.Count - 1; i >= 0; i--) {
            if (listItems[i].canSnap) {
                rightEdgeItemIndex = i;
                break;
            }
            // Likewise, this ends at the trailing edge of the last snappable item.
            scrollPosRightEdge -= GetListItemSize(listItems[i]) + itemsGap;
        }

        // Wrap the found positions around if needed
        float listContentSize = CalculateListContentSize();
        scrollPosLeftEdge = MathHelper.Wrap(scrollPosLeftEdge, -listContentSize / 2f, listContentSize / 2f);
        scrollPosRightEdge = MathHelper.Wrap(scrollPosRightEdge, -listContentSize / 2f, listContentSize / 2f);

        // Snapping to the items on each side
        float scrollAmountDiffToLeftEdge = 0f;
        float scrollAmountDiffToRightEdge = 0f;

        // When the left edge comes before the right one, distances that cross the seam add the
        // wrapped span; a target between the edges is measured from each edge.
        if (scrollPosLeftEdge < scrollPosRightEdge) {

            if (targetScrollAmount <= scrollPosLeftEdge)
                scrollAmountDiffToLeftEdge = scrollPosLeftEdge - targetScrollAmount;
            else if (targetScrollAmount >= scrollPosRightEdge)
                scrollAmountDiffToLeftEdge = listContentSize / 2f - targetScrollAmount + scrollPosLeftEdge + listContentSize / 2f;
            else
                scrollAmountDiffToLeftEdge = targetScrollAmount - scrollPosLeftEdge;

            if (targetScrollAmount >= scrollPosRightEdge)
                scrollAmountDiffToRightEdge = targetScrollAmount - scrollPosRightEdge;
            else if (targetScrollAmount <= scrollPosLeftEdge)
                scrollAmountDiffToRightEdge = listContentSize / 2f - scrollPosRightEdge + targetScrollAmount + listContentSize / 2f;
            else
                scrollAmountDiffToRightEdge = scrollPosRightEdge - targetScrollAmount;

        } else {

            // Otherwise, wrapping has put the left edge at or past the right edge, and each
            // distance is measured directly.
            scrollAmountDiffToLeftEdge = scrollPosLeftEdge - targetScrollAmount;
            scrollAmountDiffToRightEdge = targetScrollAmount - scrollPosRightEdge;
        }

        // Ties go to the last snappable item.
        if (scrollAmountDiffToLeftEdge < scrollAmountDiffToRightEdge)
            return leftEdgeItemIndex;
        else
            return rightEdgeItemIndex;
    }

    protected override void UpdateScrollAmountSnapping()
    {
        float desiredScrollAmount = GetDesiredSnapScrollAmount();
        float listContentSize = CalculateListContentSize();

        // The interpolation factor scales with frame time: snapSpeed 10 on a 0.016 s frame gives
        // 0.16.
        scrollAmount = MathHelper.WrapLerp(scrollAmount, desiredScrollAmount, -listContentSize / 2f, listContentSize / 2f, snapSpeed * Time.deltaTime);

        // Stop updating when we've closed in to the finish line
        if (MathHelper.GetWrapDistance(scrollAmount, desiredScrollAmount, -listContentSize / 2f, listContentSize / 2f) < scrollAmountEpsilonToFinishSnapping) {

            scrollAmount = desiredScrollAmount;

            // The completed event fires only when snapping ends after at least one frame of
            // approach, not when the list is already at rest.
            if (isSnapping)
                RaiseSnapCompletedEvent();

            isSnapping = false;

        } else {
            isSnapping = true;
        }
    }

    protected override int TryFindSnappableItemIndex(int startItemIndex, int searchDirection)
    {
        // Any negative direction becomes -1, and anything else, zero included, becomes +1.
        if (searchDirection < 0)
            searchDirection = -1;
        else
            searchDirection = 1;

        int snapItemIndex = startItemIndex;
        // Visits each item at most once, stepping from the start index and wrapping the index, and
        // returns -1 when no item can snap.
        for (int i = 0; i < listItems.Count; i++) {

            snapItemIndex = MathHelper.Wrap(snapItemIndex, 0, listItems.Count);

            if (listItems[snapItemIndex].canSnap) {

                Debug.Log(snapItemIndex);
                return snapItemIndex;
            }

            snapItemIndex += searchDirection;
        }

        return -1;
    }
}
