/*
 * Places list items on a grid of equal cells, columnWidth by rowHeight, with columnsOrRowsCount
 * slots across the non-scrolling axis. Item i goes to line i / columnsOrRowsCount along the
 * scrolling axis and slot i % columnsOrRowsCount across it, so items fill one line before starting
 * the next. ArrangeItems shifts lines by scrollAmount and eases items toward their targets.
 * CalculateListContentSize, GetAvailableScrollAmount and GetDesiredSnapScrollAmount measure the
 * same lines, so scroll bounds and snap targets line up with the layout.
 */
using UnityEngine;

public class GridItemList : ItemList
{
    public float columnWidth = 1;
    public float rowHeight = 1;
    public float itemsGapHorizonatal = 1;
    public float itemsGapVertical = 1;
    public int columnsOrRowsCount = 3;

    /// <summary>
    /// Extent of the content collider's bounds along the scrolling axis; 0 without a collider.
    /// </summary>
    public float contentAreaSize
    {
        get
        {
            if(contentAreaCollider == null)
                return 0f;

            if(orientation == ListItemsOrientation.Horizontal)
                return contentAreaCollider.bounds.size.x;
            else if(orientation == ListItemsOrientation.Vertical)
                return contentAreaCollider.bounds.size.y;
            else
                return 0f;
        }
    }

    public override void ArrangeItems (bool updateItemsPositionImmediately = false)
    {
        if(listItems.Count > 0)
        {
            Vector2 itemSize = GetStandardListItemSize();
            Vector2 centeringOffset = new Vector2();
            // Both offsets use contentAreaSize, the scrolling-axis extent. With contentAreaSize 6,
            // cells of 1, gaps of 1 and 3 slots, the offset is 3 - (2*3 - 1)/2 = 0.5, which
            // together with firstItemOffset -2.5 puts the slots at -2, 0 and 2, centered on the
            // container.
            centeringOffset.x = (contentAreaSize/2.0f) - ((itemSize.x + itemsGapHorizonatal)*columnsOrRowsCount - itemsGapHorizonatal)/2.0f;
            centeringOffset.y = (contentAreaSize/2.0f) - ((itemSize.y + itemsGapVertical)*columnsOrRowsCount - itemsGapVertical)/2.0f;

            Vector2 firstItemOffset = new Vector2();
            firstItemOffset.x = -(contentAreaSize/2.0f) + itemSize.x/2.0f;
            firstItemOffset.y = -(contentAreaSize/2.0f) + itemSize.y/2.0f;

            int currentRow = 0;
            int currentCol = 0;

            Vector3 newItemPositionInItemsContainer = new Vector3();
            Vector3 newItemPosition = new Vector3();
            IListItem currentListItemObj = null;

            // Applied after scrollAmount is subtracted, so the whole scrolled coordinate along the
            // scrolling axis is mirrored.
            int invertedMultiplier = (reversePositioningDirection == false ? 1 : -1);

            for(int i=0; i<listItems.Count; i++)
            {
                currentListItemObj = listItems[i];

                if(orientation == ListItemsOrientation.Horizontal)
                {
                    currentRow = i / columnsOrRowsCount;
                    currentCol = i % columnsOrRowsCount;

                    newItemPositionInItemsContainer.x = firstItemOffset.x + (itemSize.x + itemsGapHorizonatal)*currentRow;
                    newItemPositionInItemsContainer.x -= scrollAmount;
                    newItemPositionInItemsContainer.x *= invertedMultiplier;
                    // In horizontal layouts slots move toward negative y as the slot index grows:
                    // with the example offsets, y = 2.5 - 2*slot - 0.5 gives 2, 0 and -2.
                    newItemPositionInItemsContainer.y = -firstItemOffset.y - (itemSize.y + itemsGapVertical)*currentCol;
                    newItemPositionInItemsContainer.y -= centeringOffset.y;

                }else if(orientation == ListItemsOrientation.Vertical)
                {
                    currentRow = i / columnsOrRowsCount;
                    currentCol = i % columnsOrRowsCount;

                    newItemPositionInItemsContainer.x = firstItemOffset.x + (itemSize.x + itemsGapHorizonatal)*currentCol;
                    newItemPositionInItemsContainer.x += centeringOffset.x;
                    newItemPositionInItemsContainer.y = firstItemOffset.y + (itemSize.y + itemsGapVertical)*currentRow;
                    newItemPositionInItemsContainer.y -= scrollAmount;
                    newItemPositionInItemsContainer.y *= invertedMultiplier;
                }

                // Positions are computed in itemsContainer's local space and converted to world
                // space before being assigned to center.
                newItemPosition = itemsContainer.TransformPoint(newItemPositionInItemsContainer);

                if(updateItemsPositionImmediately == true)
                {
                    currentListItemObj.center = newItemPosition;
                }
                else
                {
                    // Moves a fixed fraction of the remaining distance per call, not scaled by
                    // time: with 0.4, an item 10 units away is 6 away after one frame and 3.6
                    // after two.
                    currentListItemObj.center = Vector3.Lerp(currentListItemObj.center, newItemPosition, itemPositioningDampingSpeed);
                }
            }
        }
    }

    protected override float CalculateListContentSize ()
    {
        float contentSize = 0.0f;

        if(listItems.Count > 0)
        {
            if(orientation == ListItemsOrientation.Horizontal)
            {
                // Partial lines count as whole: 7 items in lines of 3 make 3 lines, and with cells
                // and gaps of 1 the size is 2*3 - 1 = 5, leaving out the gap after the last line.
                int rowsCount = Mathf.CeilToInt((float)listItems.Count / (float)columnsOrRowsCount);

                contentSize = (GetStandardListItemSize().x + itemsGapHorizonatal)*rowsCount - itemsGapHorizonatal;

            }else if(orientation == ListItemsOrientation.Vertical)
            {
                int columnsCount = Mathf.CeilToInt((float)listItems.Count / (float)columnsOrRowsCount);
                contentSize = (GetStandardListItemSize().y + itemsGapVertical)*columnsCount - itemsGapVertical;
            }
        }

        return contentSize;
    }

    protected override float GetAvailableScrollAmount ()
    {
        float availableScrollAmount = 0.0f;

        if(listItems.Count > 0)
        {
            availableScrollAmount = CalculateListContentSize() - contentAreaSize;
            // Content smaller than the area, for example 5 in an area of 6, gives no scroll rather
            // than a negative one.
            if(availableScrollAmount < 0)
                availableScrollAmount = 0.0f;
        }

        return availableScrollAmount;
    }



    protected override float GetDesiredSnapScrollAmount ()
    {
        if(listItems.Count == 0)
        {
            return 0f;
        }

        float listItemSize = 0f;
        float listItemGap = 0f;

        if(orientation == ListItemsOrientation.Horizontal)
        {
            listItemSize = GetStandardListItemSize().x;
            listItemGap = itemsGapHorizonatal;
        }
        else if(orientation == ListItemsOrientation.Vertical)
        {
            listItemSize = GetStandardListItemSize().y;
            listItemGap = itemsGapVertical;
        }


        float currentItemBorderThreshold = 0;
        float currentItemBorder = 0;

        // Walks line by line, placing a threshold at the middle of each line's cell plus gap, and
        // returns the start of the first line whose threshold scrollAmount has not passed.
        int rowsOrColumnsCount = Mathf.CeilToInt((float)listItems.Count / (float)columnsOrRowsCount);

        for(int i=0; i<rowsOrColumnsCount; i++)
        {
            float itemAreaSize = listItemSize + listItemGap;

            currentItemBorderThreshold += itemAreaSize/2.0f;

            // With cells and gaps of 1 the step is 2: a scrollAmount of 2.7 passes threshold 1 but
            // not 3, so it snaps to 2, the start of the second line.
            if(scrollAmount <= currentItemBorderThreshold)
            {
                currentItemBorder = currentItemBorderThreshold - (itemAreaSize/2.0f);
                break;
            }
            else
            {
                currentItemBorderThreshold += itemAreaSize/2.0f;

                // A scroll past the last line's threshold snaps to the last line.
                if(i == rowsOrColumnsCount - 1)
                {
                    // With 3 lines of step 2 the loop ends with the threshold at 6, so any
                    // scrollAmount above 5 gives 6 - 2 = 4.
                    currentItemBorder = currentItemBorderThreshold - itemAreaSize;
                }
            }
        }

        return currentItemBorder;
    }


    /// <summary>
    /// Size of the items in this list (If they have different sizes this method must be overriden to return always standard size).
    /// </summary>
    protected Vector2 GetStandardListItemSize()
    {
        // An empty list reports a zero cell size.
        if(listItems.Count == 0)
            return Vector2.zero;
        return new Vector2(columnWidth, rowHeight);
    }

    public override void InsertAt (Vector3 insertScreenPosition, Transform itemTransform)
    {

    }
}
