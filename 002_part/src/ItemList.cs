/*
 * Base for scrollable lists of IListItem components whose layout, content size and snap targets
 * come from subclasses. A ScrollingController, when set, owns the input-driven scroll. Each Update
 * copies the controller's scroll amount along the list's axis, runs snapping, has the subclass
 * arrange items, and then writes the scroll bounds back. Methods that change scrollAmount
 * themselves push the new value back to the controller; otherwise the next Update would overwrite
 * it. Items live in listItems, seeded from the items field in Start, and the insert methods
 * reparent them under itemsContainer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class ItemList : MonoBehaviour
{
    public Camera renderCamera;
    /// <summary>
    /// When renderCamera is unset, Awake passes this tag together with Camera.main to
    /// CameraHelper.FindCameraByTag.
    /// </summary>
    public string renderCameraTag = "MainCamera";

    /// <summary>
    /// ItemsContainer where the list items will be child of.
    /// </summary>
    public Transform itemsContainer;

    /// <summary>
    /// The visible content area collider (used even if the items are hidden to calculate 
    /// the available space for the content areas).
    /// </summary>
    public Collider contentAreaCollider;

    /// <summary>
    /// The snap speed.
    /// </summary>
    public float snapSpeed = 5.0f;

    /// <summary>
    /// The distance treshold to hide the snap visual indicator.
    /// </summary>
    public float snapCompletedDistance = 0.01f;

    /// <summary>
    /// The velocity treshold to start the snapping.
    /// </summary>
    public float scrollVelocityToStartSnapping = 10.0f;

    /// <summary>
    /// The scrollAmount deltaDistance to stop snapping after 
    /// it has reached within this distance from the desired one.
    /// </summary>
    public float scrollAmountEpsilonToFinishSnapping = 0.01f;

    /// <summary>
    /// Lerp fraction per frame that GridItemList uses when easing items to their new positions; 1
    /// moves them in a single frame.
    /// </summary>
    public float itemPositioningDampingSpeed = 0.4f;

    /// <summary>
    /// The working list: layout, snapping, lookup and insertion all use it, while items is only
    /// read in Start.
    /// </summary>
    protected List<IListItem> listItems = new List<IListItem>();
    
    /// <summary>
    /// Transforms added in order by Start, the only place here that reads this field; each must
    /// carry an IListItem component, or Add logs an error.
    /// </summary>
    public List<Transform> items;

    public ListItemsOrientation orientation;

    public ScrollingController scrollingController;

    public bool snapToNearestItem;

    /// <summary>
    /// Mirrors positions along the scrolling axis; InsertAt by screen position flips its
    /// comparisons to match.
    /// </summary>
    public bool reversePositioningDirection;

    /// <summary>
    /// The scroll amount.
    /// Valid range: [0 -> AvailableScrollAmount]
    /// </summary>
    public float scrollAmount { get; protected set; }

    /// <summary>
    /// Is this list in the process of snapping?
    /// </summary>
    public bool isSnapping { get; protected set; }


    /// <summary>
    /// Event that occurs when the snapping completes.
    /// </summary>
    public event Action SnapCompletedEvent;


    /// <summary>
    /// True while the user drags the controller or a snap is running.
    /// </summary>
    public bool isMoving
    {
        get
        {
            if(scrollingController != null && scrollingController.isDragging)
                return true;

            if(isSnapping)
                return true;

            return false;
        }
    }

    protected virtual void OnEnable()
    {
        if(scrollingController != null)
        {
            // Enabling and disabling the list does the same to its controller, so input stops
            // scrolling a disabled list.
            scrollingController.enabled = true;
        }
    }

    protected virtual void OnDisable()
    {
        if(scrollingController != null)
        {
            scrollingController.enabled = false;
        }
    }

    /// <summary>
    /// Only scrollAmount and the controller are reset; the items and isSnapping are left as they
    /// are.
    /// </summary>
    public virtual void Reset()
    {
        scrollAmount = 0.0f;
        if (scrollingController != null)
        {
            scrollingController.Reset();
        }
    }

    protected virtual void Awake()
    {
        if (renderCamera == null)
        {
            // try using the camera indicated by the tag string.
            renderCamera = CameraHelper.FindCameraByTag(renderCameraTag, Camera.main);
        }
    }

    protected virtual void Start()
    {
        // Items are added before the controller is configured. The controller's bounds on the axis
        // the list does not scroll are pinned to 0 here, while the scrolling axis gets its bounds
        // each Update.
        foreach(Transform item in items)
        {
            Add(item);
        }

        if(scrollingController != null)
        {
            if(orientation == ListItemsOrientation.Horizontal)
            {
                scrollingController.scrollDirectionType = ScrollingController.ScrollDirectionType.Horizontal;
                scrollingController.scrollAmountYMin = 0;
                scrollingController.scrollAmountYMax = 0;
            }else if(orientation == ListItemsOrientation.Vertical)
            {
                scrollingController.scrollDirectionType = ScrollingController.ScrollDirectionType.Vertical;
                scrollingController.scrollAmountXMin = 0;
                scrollingController.scrollAmountXMax = 0;
            }
        }
    }
    
    protected virtual void Update()
    {
        // With no items nothing is synced, snapped, arranged or bounded, so the controller keeps
        // its previous bounds.
        if(listItems == null || listItems.Count == 0)
            return;

        // Syncronize our scrollAmount with the one from the scrollingController,
        // since the scrollingController is manipulated through user touch, mouse, or keyboard input.
        SyncScrollAmountFromScrollingController();


        // Snapping runs after the sync so it starts from the scroll the user just produced, and
        // before ArrangeItems so items are placed at the snapped amount in the same frame.
        UpdateSnapping();

        ArrangeItems();

        // Bounds are refreshed every frame because the item count and content area can change.
        UpdateScrollingControllerBounds();


        if(scrollingController != null && scrollingController.isDragging)
        {
            // Marking a drag as snapping lets UpdateScrollAmountSnapping raise SnapCompletedEvent
            // once the snap after release settles, because the event is raised only when
            // isSnapping was true.
            isSnapping = true;
        }
    }
    
    /// <summary>
    /// Get the amount of scroll available for scrolling the whole list.
    /// </summary>
    protected abstract float GetAvailableScrollAmount();

    public virtual bool IsWithinContentArea(Vector3 screenPosition)
    {
        // Hit-tests only the content collider, so other colliders in front of it do not matter.
        Ray pickingRay = renderCamera.ScreenPointToRay(screenPosition);
        RaycastHit hit;
        return contentAreaCollider.Raycast(pickingRay, out hit, Mathf.Infinity);
    }

    /// <summary>
    /// Rearranges the items position as required for each list size/settings.
    /// </summary>
    public abstract void ArrangeItems(bool updateItemsPositionImmediately = false);

    /// <summary>
    /// Sets the scroll amount at the list center.
    /// </summary>
    public void SetScrollAmountAtListCenter()
    {
        // Half the available scroll: with 8 available the list scrolls to 4.
        scrollAmount = GetAvailableScrollAmount()/2.0f;
        // Pushed to the controller so the sync at the start of the next Update does not overwrite
        // it.
        UpdateScrollingControllerScrollAmount();
    }

    /// <summary>
    /// Sets the scroll amount at the list end.
    /// </summary>
    public void SetScrollAmountAtListEnd()
    {
        scrollAmount = GetAvailableScrollAmount();
        UpdateScrollingControllerScrollAmount();
    }

	public virtual void SetScrollAmountAt(int itemIndex)
	{
	}

    public virtual void RemoveAt(int itemIndex)
    {
        // Out-of-range indexes are ignored, including the -1 that IndexOf returns for a missing
        // item, which lets Remove pass it straight through. The item's transform keeps its parent.
        if(itemIndex >= 0 && itemIndex < listItems.Count)
        {
            listItems.RemoveAt(itemIndex);
        }
    }

    public void Remove(IListItem listItem)
    {
        RemoveAt(listItems.IndexOf(listItem));
    }

    public void Remove(Transform itemTransform)
    {
        int itemIndex = -1;
        for(int i=0; i<listItems.Count; i++)
        {
            // Only the first entry with this transform is removed.
            if(listItems[i].itemTransform == itemTransform)
            {
                itemIndex = i;
                break;
            }
        }

        if(itemIndex!=-1)
        {
            RemoveAt(itemIndex);
        }
    }

    public void InsertAt(int insertIndex, IListItem listItem)
    {
        // avoid duplicating the same list item.
        if(!listItems.Contains(listItem))
        {
            // List.Insert throws ArgumentOutOfRangeException for an index below 0 or above Count.
            // Only new items are reparented under itemsContainer and told through DefineItemList
            // which list holds them.
            listItems.Insert(insertIndex, listItem);

            listItem.itemTransform.parent = itemsContainer;
            listItem.DefineItemList(this);
        }
    }


    public virtual void InsertAt(Vector3 insertScreenPosition, Transform itemTransform)
    {
        // Transforms without an IListItem component are ignored.
        IListItem listItem = itemTransform.GetComponent(typeof(IListItem)) as IListItem;
        if(listItem != null)
        {
            // The screen position goes to world space through the controller's scrollAreaCamera;
            // its z is the distance from that camera.
            Vector3 insertWorldPosition = scrollingController.scrollAreaCamera.ScreenToWorldPoint(insertScreenPosition);

            int index = 0;

            if(listItems.Count > 0)
            {
                float itemBorder = 0;
                float nextItemBorder = 0;

                float dif = 0;

                if(orientation == ListItemsOrientation.Horizontal)
                {
                    // A point before the first center inserts at 0 and a point past the last
                    // center inserts at Count; reversePositioningDirection swaps which side counts
                    // as before.
                    if((insertWorldPosition.x < listItems[0].center.x && reversePositioningDirection == false) ||
                        (insertWorldPosition.x > listItems[0].center.x && reversePositioningDirection == true))
                    {
                        index = 0;
                    }
                    else if((insertWorldPosition.x > listItems[listItems.Count-1].center.x && reversePositioningDirection == false) ||
                            (insertWorldPosition.x < listItems[listItems.Count-1].center.x && reversePositioningDirection == true))
                    {
                        index = listItems.Count;
                    }
                    else
                    {
                        for(int i=0; i<listItems.Count - 1; i++)
                        {
                            itemBorder = listItems[i].center.x;
                            nextItemBorder = listItems[i+1].center.x;
                            dif = Mathf.Abs(itemBorder - nextItemBorder);

                            // Finds the pair of neighbours whose centers both lie within their
                            // spacing of the point. With centers 0, 2 and 4 and x = 3, the pair
                            // 0,2 fails on |3 - 0| = 3 > 2 and the pair 2,4 passes, giving index
                            // 2. If no pair passes, index stays 0.
                            if(Mathf.Abs(insertWorldPosition.x - itemBorder) <= dif && Mathf.Abs(insertWorldPosition.x - nextItemBorder) <= dif)
                            {
                                index = i + 1;
                                break;
                            }
                        }
                    }
                }else if(orientation == ListItemsOrientation.Vertical)
                {
                    if((insertWorldPosition.y < listItems[0].center.y && reversePositioningDirection == false) ||
                       (insertWorldPosition.y > listItems[0].center.y && reversePositioningDirection == true))
                    {
                        index = 0;
                    }
                    else if((insertWorldPosition.y > listItems[listItems.Count-1].center.y && reversePositioningDirection == false) ||
                            (insertWorldPosition.y < listItems[listItems.Count-1].center.y && reversePositioningDirection == true))
                    {
                        index = listItems.Count;
                    }
                    else
                    {
                        for(int i=0; i<listItems.Count - 1; i++)
                        {
                            itemBorder = listItems[i].center.y;
                            nextItemBorder = listItems[i+1].center.y;
                            dif = Mathf.Abs(itemBorder - nextItemBorder);

                            // Same test along y for vertical lists.
                            if(Mathf.Abs(insertWorldPosition.y - itemBorder) <= dif && Mathf.Abs(insertWorldPosition.y - nextItemBorder) <= dif)
                            {
                                index = i + 1;
                                break;
                            }
                        }
                    }
                }
            }

            InsertAt(index, listItem);
        }
    }

    public void Add(IListItem listItem)
    {
        // Appends; InsertAt ignores a duplicate.
        InsertAt(listItems.Count, listItem);
    }

    public void Add(Transform itemTransform)
    {
        // Unlike InsertAt by screen position, a missing IListItem is logged as an error.
        IListItem listItem = itemTransform.GetComponent(typeof(IListItem)) as IListItem;
        if(listItem == null)
        {
            Debug.LogError ("The list item must implements the IListItem interface.");
        }
        else
        {
            InsertAt(listItems.Count, listItem);
        }
    }

    public int IndexOf(IListItem listItem)
    {
        return listItems.IndexOf(listItem);
    }

    public int IndexOf(Transform itemTransform)
    {
        // Returns -1 when the transform has no IListItem component or that component is not in the
        // list.
        IListItem listItem = itemTransform.GetComponent(typeof(IListItem)) as IListItem;
        if(listItem == null)
            return -1;
        
        return listItems.IndexOf(listItem);
    }

    public bool Contains(IListItem listItem)
    {
        return listItems.Contains(listItem);
    }

    public bool Contains(Transform itemTransform)
    {
        foreach(IListItem item in listItems)
        {
            // Compares itemTransform rather than looking up the component, and skips null entries.
            if(item != null && item.itemTransform == itemTransform)
            {
                return true;
            }
        }
        return false;
        
    }

    public int GetListItemsCount()
    {
        return listItems.Count;
    }

    public IListItem GetListItemAt(int index)
    {
        // Out-of-range indexes return null instead of throwing.
        if(index >= 0 && index < listItems.Count)
        {
            return listItems[index];
        }
        else
        {
            return null;
        }
    }

    public void ClearItems()
    {
        // Only empties the list; the item transforms stay under itemsContainer.
        listItems.Clear();
    }

    /// <summary>
    /// Jumps straight to the snap target without easing and pushes it to the controller;
    /// SnapCompletedEvent is raised only if a snap was in progress.
    /// </summary>
    public void CompleteSnap()
    {
        float itemBorder = GetDesiredSnapScrollAmount();
        scrollAmount = itemBorder;
        UpdateScrollingControllerScrollAmount();

        if(isSnapping)
        {
            RaiseSnapCompletedEvent();
        }

        isSnapping = false;
    }

    protected virtual void UpdateSnapping()
    {
        if(snapToNearestItem == false)
            return;
        
        if(listItems.Count == 0)
            return;

        // start the snapping when the user stops controlling the scrolling.
        if(scrollingController != null)
        {
            // Snapping waits while the user drags or while a drag has started on the scroll area.
            if(scrollingController.isDragging || scrollingController.isStartDragOnScrollArea)
                return;

            float scrollVelocityMagnitude = 0;

            if(orientation == ListItemsOrientation.Horizontal)
            {
                // With the default threshold of 10, a horizontal velocity of -12 has magnitude 12,
                // so snapping waits another frame.
                scrollVelocityMagnitude = Mathf.Abs(scrollingController.scrollVelocity.x);

                // don't snap while the list is still gaining much velocity.
                if(scrollVelocityMagnitude > scrollVelocityToStartSnapping)
                    return;
                
            }else if(orientation == ListItemsOrientation.Vertical)
            {
                scrollVelocityMagnitude = Mathf.Abs(scrollingController.scrollVelocity.y);

                // don't snap while the list is still gaining much velocity.
                if(scrollVelocityMagnitude > scrollVelocityToStartSnapping)
                    return;
            }

            // The controller is stopped before the list starts writing its own eased scroll amount
            // back to it.
            scrollingController.Stop();
        }

        UpdateScrollAmountSnapping();

        // The eased value goes back to the controller so the next sync reads it instead of the old
        // scroll.
        UpdateScrollingControllerScrollAmount();
    }

    protected virtual void UpdateScrollAmountSnapping()
    {
        // Mathf.Lerp uses snapSpeed*Time.deltaTime. At snapSpeed 5 and 60 frames per second, each
        // frame covers about 8% of the remaining distance, and t is clamped to 1 on long frames.
        float itemBorder = GetDesiredSnapScrollAmount();

        // scroll towards the item border.
        scrollAmount = Mathf.Lerp(scrollAmount, itemBorder, snapSpeed*Time.deltaTime);

        // if we arrived, snap exactly at the item border.
        if(Mathf.Abs(scrollAmount - itemBorder) < scrollAmountEpsilonToFinishSnapping)
        {
            // Once within scrollAmountEpsilonToFinishSnapping the value is set exactly, because
            // easing alone only approaches the target.
            scrollAmount = itemBorder;

            if(isSnapping)
            {
                RaiseSnapCompletedEvent();
            }
            
            isSnapping = false;
        }
        else
        {
            // Still easing, so the later arrival raises SnapCompletedEvent.
            isSnapping = true;
        }
    }

    public virtual void UpdateScrollingControllerBounds()
    {
        if(scrollingController != null)
        {
            if(orientation == ListItemsOrientation.Horizontal)
            {
                // Scroll on the list's axis ranges from 0 to whatever the subclass reports as
                // available.
                scrollingController.scrollAmountXMin = 0;
                scrollingController.scrollAmountXMax = GetAvailableScrollAmount();
            }
            else if(orientation == ListItemsOrientation.Vertical)
            {
                scrollingController.scrollAmountYMin = 0;
                scrollingController.scrollAmountYMax = GetAvailableScrollAmount();
            }
        }
    }

    protected void SyncScrollAmountFromScrollingController()
    {
        if(scrollingController != null)
        {
            if(orientation == ListItemsOrientation.Horizontal)
            {
                // Only the list's axis is read; the other component is ignored.
                scrollAmount = scrollingController.scrollAmount.x;
            }else if(orientation == ListItemsOrientation.Vertical)
            {
                scrollAmount = scrollingController.scrollAmount.y;
            }
        }
    }

    protected void UpdateScrollingControllerScrollAmount()
    {
        if(scrollingController != null)
        {
            if(orientation == ListItemsOrientation.Horizontal)
            {
                // The other axes are written as 0, matching the bounds pinned to 0 in Start.
                scrollingController.SetScrollAmount(new Vector3(scrollAmount,0,0));
            }
            else if(orientation == ListItemsOrientation.Vertical)
            {
                scrollingController.SetScrollAmount(new Vector3(0,scrollAmount,0));
            }
        }
    }

    /// <summary>
    /// Determines the most appropriate scroll amount to snap to the nearest item.
    /// </summary>
    protected abstract float GetDesiredSnapScrollAmount();

    /// <summary>
    /// Calculates the lists content size based on the items that are inside it.
    /// </summary>
    protected abstract float CalculateListContentSize();

    protected virtual void RaiseSnapCompletedEvent()
    {
        // Checked for null because the event has no subscribers by default.
        if(SnapCompletedEvent != null)
        {
            SnapCompletedEvent();
        }
    }
}
