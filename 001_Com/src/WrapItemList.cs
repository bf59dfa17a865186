using UnityEngine;

//Extension of the slideItemList class, used to wrap a list of items once there's no space left to position other items.

public class WrapItemList: SlideItemList
{

	/// <summary>
	/// The wrap behaviour is set before base.Start so that any setup done there already sees the
	/// list as looping.
	/// </summary>
	protected override void Start ()
	{
        if(scrollingController != null)
            scrollingController.boundsExceedingBehaviour = ScrollingController.BoundsExceedingBehaviour.Wrap;
        base.Start();
	}

	public override void UpdateScrollingControllerBounds()
	{
        if (scrollingController != null)
        {
            //Calculate the length of the list, using the size of each items
            float listContentSize = CalculateListContentSize();
			
            // The scroll range is centred on zero, so a list of total size 600 scrolls from -300
            // to 300 and the two ends meet.
            if (orientation == ListItemsOrientation.Horizontal)
			{
				scrollingController.scrollAmountXMin = -listContentSize/2;
                scrollingController.scrollAmountXMax = listContentSize/2;
			}
			else if (orientation == ListItemsOrientation.Vertical)
			{
                scrollingController.scrollAmountYMin = -listContentSize/2;
                scrollingController.scrollAmountYMax = listContentSize/2;
			}
		}
	}

	public override void ArrangeItems(bool updateItemsPositionImmediately = false)
	{
		if(listItems.Count > 0)
		{
			Vector3 itemPosition = Vector3.zero;

            float currentItemCenter = 0;

	        // Items are laid out relative to the scroll position, so scrolling by 50 moves every
	        // item 50 toward the negative side.
	        currentItemCenter -= scrollAmount;

            //Calculate the length of the list, using the size of each items
            float listContentSize = CalculateListContentSize();

            IListItem currentItem = null;

            int direction = reversePositioningDirection ? -1 : 1;
            for (int i = 0; i < listItems.Count; ++i)
			{
                currentItem = listItems[i];

                // Each step advances by half of the previous slot and half of the current one, so
                // centres sit one slot apart, gap included.
                if (i > 0)
                {
                    currentItemCenter += (GetListItemSize(currentItem) + itemsGap) / 2;
                }

                if ( orientation == ListItemsOrientation.Horizontal)
				{
					itemPosition.x = currentItemCenter * direction;
                    // Items that fall past either end are wrapped into the range. With a content
                    // size of 600, an item at 350 reappears at -250.
                    itemPosition.x = MathHelper.Wrap(itemPosition.x, -listContentSize / 2, listContentSize / 2);
                }
                else if (orientation == ListItemsOrientation.Vertical)
				{
					itemPosition.y = currentItemCenter * direction;
                    itemPosition.y = MathHelper.Wrap(itemPosition.y, -listContentSize / 2, listContentSize / 2);
                }

                Vector3 targetPosition = itemsContainer.TransformPoint(itemPosition);

                if (updateItemsPositionImmediately)
                {
                    currentItem.center = targetPosition;
                }
                else
                {
                    // itemPositioningDampingSpeed is used as a fixed per-call lerp fraction and is
                    // not scaled by frame time, so the easing speed depends on how often
                    // ArrangeItems is called.
                    currentItem.center = Vector3.Lerp(currentItem.center, targetPosition, itemPositioningDampingSpeed);
                }

                currentItemCenter += (GetListItemSize(currentItem) + itemsGap) / 2;
			}

			currentItemIndex = ConvertScrollAmountToItemIndex(scrollAmount);
		}
	}

	/// <summary>
	/// Each item adds its size plus one gap, trailing gap included, so the wrap period also
	/// contains the gap between the last item and the first.
	/// </summary>
	protected override float CalculateListContentSize()
	{
        float listSize = 0;
		
        if(listItems.Count > 0)
		{
			foreach(IListItem item in listItems)
			{
                listSize += GetListItemSize(item) + itemsGap;
			}
		}
		return listSize;
	}

	protected override float GetAvailableScrollAmount()
	{
		return CalculateListContentSize();
	}

	/// <summary>
	/// The scroll amount is the sum of the centre-to-centre steps up to the item, wrapped into the
	/// centred range. An index outside the list yields 0.
	/// </summary>
	protected override float ConvertItemIndexToScrollAmount(int itemIndex)
	{
		float targetScrollAmount = 0;
		if(itemIndex >= 0 && itemIndex < listItems.Count)
		{
            for (int i = 1; i <= itemIndex; ++i)
            {
                targetScrollAmount += (GetListItemSize(listItems[i - 1]) + itemsGap) / 2;
                targetScrollAmount += (GetListItemSize(listItems[i]) + itemsGap) / 2;
            }
        }

        //Calculate the length of the list, using the size of each items
        float listContentSize = CalculateListContentSize();
        targetScrollAmount = MathHelper.Wrap(targetScrollAmount, -listContentSize / 2, listContentSize / 2);

		return targetScrollAmount;
	}

	/// <summary>
	/// Returns -1 for an empty list. A negative scroll amount is shifted by one content size so the
	/// search below only deals with 0 and above.
	/// </summary>
	protected override int ConvertScrollAmountToItemIndex(float targetScrollAmount)
	{
		if(listItems.Count == 0)
		{
			return -1;
		}

        float mappedScrollAmount = targetScrollAmount;
        if (mappedScrollAmount < 0)
        {
            mappedScrollAmount += CalculateListContentSize();
        }
		float currentItemMiddle = (GetListItemSize(listItems[0]) + itemsGap) / 2; 
		for(int i = 0 ; i < listItems.Count ; ++i)
		{
            // Each item owns the span up to the midpoint after it. A value past the last midpoint
            // belongs to the wrapped-around item 0.
            if (mappedScrollAmount <= currentItemMiddle)
            {
                return i;
            }
            else if (i == listItems.Count - 1)
            {
                return 0;
            }

            currentItemMiddle += GetListItemSize(listItems[i + 1]) + itemsGap;
		}

		return -1; 
	}

	/// <summary>
	/// Returns -1 when the list is empty or when no item can snap. A single item is returned even
	/// if it cannot snap.
	/// </summary>
	protected override int GetNearestSnappableItemIndex(float targetScrollAmount)
	{
		if(listItems.Count == 0)
		{
			return -1;
		}

		if(listItems.Count == 1)
		{
			return 0;
		}

        float mappedScrollAmount = targetScrollAmount;
        if (mappedScrollAmount < 0)
        {
            mappedScrollAmount += CalculateListContentSize();
        }

        //Check if there is at least one snappable item
        bool foundAtLeastOneSnappableItem = false;
        int lastSnappableItemIndex = -1;
        // This loop stops at the first snappable item, so lastSnappableItemIndex holds the first
        // one, not the last.
        for (int i = 0; i < listItems.Count; ++i)
        {
            if (listItems[i].canSnap)
            {
                foundAtLeastOneSnappableItem = true;
                lastSnappableItemIndex = i;
                break;
            }
            else
            {
                continue;
            }
        }
        if (!foundAtLeastOneSnappableItem)
        {
            return -1;
        }

        //Compare scroll amounts with other snappable items
        float currentItemLeft = -GetListItemSize(listItems[0]) / 2;
        float currentItemRight = 0;
        int currentLeftItemIndex = 0;
        int currentRightItemIndex = 0;
        // This walks consecutive pairs of snappable items and returns the left item of the first
        // pair whose midpoint lies at or beyond the mapped scroll amount.
        while (true)
        {
            //Search the first snappable item from left to right
            for (int i = currentLeftItemIndex; i < listItems.Count; ++i)
            {
                currentItemLeft += GetListItemSize(listItems[i]);

                if (listItems[i].canSnap)
                {
                    currentLeftItemIndex = i;
                    break;
                }
                else
                {
                    if (i < listItems.Count - 1)
                        currentItemLeft += itemsGap;
                }
            }

            currentItemRight = currentItemLeft;
            currentRightItemIndex = currentLeftItemIndex;

            //Search the next snappable item from left to right
            for (int i = currentLeftItemIndex + 1; i < listItems.Count; ++i)
            {
                currentItemRight += itemsGap;

                if (listItems[i].canSnap)
                {
                    currentRightItemIndex = i;
                    break;
                }
                else
                {
                    currentItemRight += GetListItemSize(listItems[i]);
                }
            }

            //If right item index is lower than left item index, then we reached the end of the list
            if (currentRightItemIndex <= currentLeftItemIndex)
            {
                break;
            }

            //Get the middle between the two item
            float middleBetweenItems = (currentItemLeft + currentItemRight) / 2;

            if (mappedScrollAmount <= middleBetweenItems)
            {
                //Check if the left item is on the last snappable item at the left of the list. If true, the loop end.
                if (currentLeftItemIndex == lastSnappableItemIndex)
                {
                    break;
                }

                return currentLeftItemIndex;
            }

            currentItemLeft = currentItemRight;
            currentLeftItemIndex = currentRightItemIndex;
        }

        //Check the scroll amount at the list bounds (left and right items)
        currentItemLeft = -GetListItemSize(listItems[0]) / 2;
        // The last item's right edge is the content size minus the trailing gap, shifted by the
        // same half-item origin.
        currentItemRight = CalculateListContentSize() - itemsGap + currentItemLeft;

        currentLeftItemIndex = 0;
        currentRightItemIndex = 0;

        //Get the first snappable item index
        for (int i = 0; i < listItems.Count; ++i)
        {
            if (listItems[i].canSnap)
            {
                currentLeftItemIndex = i;
                break;
            }

            currentItemLeft += GetListItemSize(listItems[i]) + itemsGap;
        }

        //Get the last snappable item index
        for (int i = listItems.Count - 1; i >= 0; --i)
        {
            if (listItems[i].canSnap)
            {
                currentRightItemIndex = i;
                break;
            }

            currentItemRight -= GetListItemSize(listItems[i]) + itemsGap;
        }

        //Calculate the length of the list, using the size of each items
        float listContentSize = CalculateListContentSize();
        currentItemLeft = MathHelper.Wrap(currentItemLeft, -listContentSize / 2, listContentSize / 2);
        currentItemRight = MathHelper.Wrap(currentItemRight, -listContentSize / 2, listContentSize / 2);

        float leftDistance = 0;
        float rightDistance = 0;
        // When the two edge items do not wrap past each other, a target outside them is measured
        // the long way round the loop to the far one, and a target between them from each edge.
        if (currentItemLeft < currentItemRight)
        {
            if (targetScrollAmount <= currentItemLeft)
            {
                leftDistance = currentItemLeft - targetScrollAmount;
            }
            else if (targetScrollAmount >= currentItemRight)
            {
                leftDistance = ((listContentSize / 2) - targetScrollAmount) + currentItemLeft + (listContentSize / 2);
            }
            else
            {
                leftDistance = targetScrollAmount - currentItemLeft;
            }

            if (targetScrollAmount >= currentItemRight)
            {
                rightDistance = targetScrollAmount - currentItemRight;
            }
            else if (targetScrollAmount <= currentItemLeft)
            {
                rightDistance = ((listContentSize / 2) - currentItemRight) + targetScrollAmount + (listContentSize / 2);
            }
            else
            {
                rightDistance = currentItemRight - targetScrollAmount;
            }
        }
        else
        {
            leftDistance = currentItemLeft - targetScrollAmount;
            rightDistance = targetScrollAmount - currentItemRight;
        }

        //Return the nearest snappable item index
        if (leftDistance < rightDistance)
        {
            return currentLeftItemIndex;
        }
        else
        {
            return currentRightItemIndex;
        }
    }

	protected override void UpdateScrollAmountSnapping()
	{
		float targetScrollAmount = GetDesiredSnapScrollAmount();

        //Calculate the length of the list, using the size of each items
        float listContentSize = CalculateListContentSize();
        // The scroll amount is interpolated around the wrap, so snapping from 290 to -290 in a 600
        // range travels 20 across the seam instead of 580.
        scrollAmount = MathHelper.WrapLerp(scrollAmount, targetScrollAmount, -listContentSize / 2, listContentSize / 2, snapSpeed * Time.deltaTime);
        if (MathHelper.GetWrapDistance(scrollAmount, targetScrollAmount, -listContentSize / 2, listContentSize / 2) < scrollAmountEpsilonToFinishSnapping)
        {
			// Once within the epsilon, the value is set to the exact target. The completed event
			// fires only on the frame that ends an active snap.
			scrollAmount = targetScrollAmount;

			if(isSnapping)
			{
				RaiseSnapCompletedEvent();
			}

			isSnapping = false;
		}
		else
		{
			isSnapping = true;
		}
	}

    /// <summary>
    /// The search direction is normalised to -1 or 1. Every index is visited at most once, wrapping
    /// past either end, and -1 is returned if no item can snap.
    /// </summary>
    protected override int TryFindSnappableItemIndex(int startItemIndex, int searchDirection)
    {
        if (searchDirection < 0)
        {
            searchDirection = -1;
        }
        else
        {
            searchDirection = 1;
        }

        int straightIndex = startItemIndex;

        for (int i = 0; i < listItems.Count; ++i)
        {
            straightIndex = MathHelper.Wrap(straightIndex, 0, listItems.Count);

            if (listItems[straightIndex].canSnap)
            {
                Debug.Log(straightIndex);
                return straightIndex;
            }

            straightIndex += searchDirection;
        }

        return -1;
    }
}
