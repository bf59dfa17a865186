/*
 * Lays list items in one row or column along the orientation axis, with itemsGap between
 * neighbours, shifted by scrollAmount. At scrollAmount 0, item 0's leading edge sits at the start
 * of a span as long as the content area, centred on the container origin. Content size, scroll
 * range and snap targets all use the same measure: item sizes plus the gaps between items.
 */
using UnityEngine;

public class StackItemList : ItemList {

    public float itemsGap = 1f;

    /// <summary>
    /// With no collider the size is 0, which leaves the whole content length scrollable.
    /// </summary>
    public float contentAreaSize {
        get {
            float size = 0f;
            if (contentAreaCollider != null) {
                if (orientation == ListItemsOrientation.Horizontal)
                    size = contentAreaCollider.bounds.size.x;

                else if (orientation == ListItemsOrientation.Vertical)
                    size = contentAreaCollider.bounds.size.y;
            }
            return size;
        }
    }

    public override void ArrangeItems(bool updateItemsPositionImmediately = false)
    {
        if (listItems.Count > 0) {

            Vector3 newItemPos = Vector3.zero;
            float scrollAmountPos = 0f;

            float firstItemOffset = 0f;
            firstItemOffset = -(contentAreaSize / 2f) + GetListItemSize(listItems[0]) / 2f;
            scrollAmountPos = firstItemOffset;
            scrollAmountPos -= scrollAmount;

            IListItem item = null;
            int posDirection = reversePositioningDirection ? -1 : 1;
            for (int i = 0; i < listItems.Count; i++) {

                item = listItems[i];

                // Half of this slot plus the half slot added after the previous item steps one
                // centre to the next; for example, sizes 2 and 4 with gap 1 put centres 1.5 + 2.5
                // = 4 apart.
                if (i > 0)
                    scrollAmountPos += (GetListItemSize(item) + itemsGap) / 2f;

                if (orientation == ListItemsOrientation.Horizontal)
                    newItemPos.x = scrollAmountPos * posDirection;

                else if (orientation == ListItemsOrientation.Vertical)
                    newItemPos.y = scrollAmountPos * posDirection;

                Vector3 targetPosition = itemsContainer.TransformPoint(newItemPos);

                if (updateItemsPositionImmediately)
                    item.center = targetPosition;
                else
                    item.center = Vector3.Lerp(item.center, targetPosition, itemPositioningDampingSpeed);

                scrollAmountPos += (GetListItemSize(item) + itemsGap) / 2f;
            }
        }
    }

    protected override float CalculateListContentSize()
    {
        float size = 0f;

        if (listItems.Count > 0) {

            foreach(IListItem item in listItems)
                size += GetListItemSize(item);

            size += itemsGap * (listItems.Count - 1);
        }
        
        return size;
    }

    protected override float GetAvailableScrollAmount()
    {
        float availableScrollAmount = 0f;

        if (listItems.Count > 0) {

            availableScrollAmount = CalculateListContentSize() - contentAreaSize;

            if (availableScrollAmount < 0f)
                availableScrollAmount = 0f;
        }

        return availableScrollAmount;
    }

    protected override float GetDesiredSnapScrollAmount()
    {
        if (listItems.Count == 0)
            return 0f;

        float scrollAmountPos = 0f;
        float desiredScrollAmount = 0f;
        
        // Walks slot midpoints and picks the first slot whose midpoint is at or past scrollAmount,
        // returning that item's start, or the last item's start when none qualifies. Example:
        // sizes 2 and 2 with gap 1 give midpoints 1.5 and 4.5, so a scrollAmount of 2 returns 3.
        for (int i = 0; i < listItems.Count; i++) {

            float itemSize = GetListItemSize(listItems[i]) + itemsGap;

            scrollAmountPos += itemSize / 2f;

            if (scrollAmount <= scrollAmountPos) {

                desiredScrollAmount = scrollAmountPos - itemSize / 2f;
                break;
            }

            scrollAmountPos += itemSize / 2f;

            if (i == listItems.Count - 1)
                desiredScrollAmount = scrollAmountPos - itemSize;
        }

        return desiredScrollAmount;
    }

    protected float GetListItemSize(IListItem item)
    {
        float size = 0f;

        if (orientation == ListItemsOrientation.Horizontal)
            size = item.width;

        else if (orientation == ListItemsOrientation.Vertical)
            size = item.height;

        return size;
    }

    public override void SetScrollAmountAt(int itemIndex)
    {
        if (itemIndex < 0 || itemIndex >= listItems.Count)
            return;

        float targetScrollAmount = 0f;

        // This sums the full slots before the target; for example, index 2 with sizes 2 and 3 and
        // gap 1 gives 3 + 4 = 7 before clamping.
        for (int i = 0; i < itemIndex; i++)
            targetScrollAmount += GetListItemSize(listItems[i]) + itemsGap;

        scrollAmount = Mathf.Clamp(targetScrollAmount, 0f, GetAvailableScrollAmount());

        UpdateScrollingControllerScrollAmount();
    }
}
