/*
 * Builds and manages the scrollable leaderboard rows for a list of ScoreInfo. Initialize replaces
 * every row, selects the first one and resets the scroll to the top after a fixed update.
 * Selecting and scrolling work either by index or by ScoreInfo; a ScoreInfo is mapped to an index
 * through the same list the rows were built from, so row order matches list order. Row clicks go
 * back into SelectListItem, which raises ListItemSelectedEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SocialPlatforms;
using DG.Tweening;

public class RankingItemListController : MonoBehaviour
{
    public ScrollRect scroller;
    public Transform itemContainer;
    public RankingListItem listItemPrefab;

    private IList<ScoreInfo> scoreInfoList;
    private List<RankingListItem> _listItems = new List<RankingListItem>();

    private Sequence listItemsTransitionSequence;
    private UI_ScrollRectOcclusion scrollRectOcclusion;

    public int maxItemCountForTransition = 10;
    public float listItemsTransitionInterval = 0.1f;
    public float listItemsTransitionDuration = 0.2f;
    public float listItemsTransitionSlideOffset = 100f;

    public event Action<RankingListItem> ListItemSelectedEvent;

    public List<RankingListItem> listItems
    {
        get { return _listItems; }
        private set { _listItems = value; }
    }

    public RankingListItem selectedListItem { get; private set; }

    public void Initialize(IList<ScoreInfo> scoreInfoList)
    {
        this.scoreInfoList = scoreInfoList;

        GenerateListItems();
        // On an empty list, the range check in SelectListItem turns this into a no-op and no event
        // is raised.
        SelectListItem(0);

        StartCoroutine(DelayResetScroller());
    }

    public void UpdateList()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            listItems[i].UpdateContent();
        }
    }

    IEnumerator DelayResetScroller()
    {
        // Waits one fixed update so the new rows are in place before the position is set; a value
        // of 1 is the top of a vertical scroll.
        yield return new WaitForFixedUpdate();

        scroller.verticalNormalizedPosition = 1f;
    }

    void GenerateListItems()
    {
        // Destroy current items
        for (int i = 0; i < listItems.Count; i++)
        {
            // Destroy takes effect at the end of the frame, and the list is cleared right after,
            // so no destroyed row stays referenced.
            Destroy(listItems[i].gameObject);
        }

        listItems.Clear();


        // Generate list with new score info
        for (int i = 0; i < scoreInfoList.Count; i++)
        {
            CreateListItem(scoreInfoList[i]);
        }


        // Fade in transition
        if (listItemsTransitionSequence != null) { listItemsTransitionSequence.Kill(); }

        // The previous sequence is killed just above before this one is created, so its tweens
        // stop before the new ones begin.
        listItemsTransitionSequence = DOTween.Sequence();

        for (int i = 0; i < listItems.Count; i++)
        {
            // Only the first maxItemCountForTransition rows animate. With the defaults, row i
            // starts at i × 0.1 s, so row 9 starts at 0.9 s and finishes at 1.1 s; later rows
            // appear at once.
            if (i >= maxItemCountForTransition) { break; }

            var item = listItems[i];
            item.canvasGroup.alpha = 0f;

            listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, item.canvasGroup.DOFade(1f, listItemsTransitionDuration));
            // From() makes the row start 100 units to the right (with the default offset) and
            // slide back to its layout position while it fades in.
            listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, item.transform.DOLocalMoveX(item.transform.localPosition.x + listItemsTransitionSlideOffset, listItemsTransitionDuration).From());
        }


        // When an occlusion component is on this object, it is re-initialised after every rebuild
        // so it works from the new rows.
        scrollRectOcclusion = GetComponent<UI_ScrollRectOcclusion>();
        if (scrollRectOcclusion != null)
        {
            scrollRectOcclusion.Init();
        }
    }

    void CreateListItem(ScoreInfo scoreInfo)
    {
        RankingListItem listItem = Instantiate(listItemPrefab);
        listItem.Initialize(scoreInfo);

        listItems.Add(listItem);

        listItem.transform.SetParent(itemContainer, false);
        // The lambda captures this particular listItem, so each click reports its own row.
        listItem.onClick.AddListener(() => OnListItemClicked(listItem));
    }

    public void SelectListItem(ScoreInfo scoreInfo)
    {
        // IndexOf returns -1 when the ScoreInfo is not in the list, and the index overload ignores
        // that.
        int index = scoreInfoList.IndexOf(scoreInfo);
        SelectListItem(index);
    }

    public void SelectListItem(int index)
    {
        if (index < 0 || index >= listItems.Count) { return; }

        selectedListItem = listItems[index];
        selectedListItem.isSelected = true;

        // Every row other than the chosen one is cleared, so only one row stays marked as
        // selected.
        for (int i = 0; i < listItems.Count; i++)
        {
            if (listItems[i] != selectedListItem)
            {
                listItems[i].isSelected = false;
            }
        }

        if (ListItemSelectedEvent != null)
        {
            ListItemSelectedEvent(selectedListItem);
        }
    }

    public void ScrollToItem(ScoreInfo scoreInfo)
    {
        int index = scoreInfoList.IndexOf(scoreInfo);
        ScrollToItem(index);
    }

    public void ScrollToItem(int index)
    {
        if (index < 0 || index >= listItems.Count) { return; }

        scroller.StopMovement();
        
        var selectedItem = listItems[index].transform;
        // The difference between the content's and the item's positions, both taken in scroller
        // space, is the offset that brings the item to the scroller's origin.
        scroller.content.anchoredPosition = (Vector2)scroller.transform.InverseTransformPoint(scroller.content.position) - (Vector2)scroller.transform.InverseTransformPoint(selectedItem.position);
        // Clamping keeps the normalized position within 0 to 1, so items near either end don't
        // push the content past its scroll limits.
        scroller.verticalNormalizedPosition = Mathf.Clamp01(scroller.verticalNormalizedPosition);
    }

    void OnListItemClicked(RankingListItem listItem)
    {
        SelectListItem(listItems.IndexOf(listItem));
    }
}
