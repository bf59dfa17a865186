/*
 * Builds the scrollable achievement list from a data list and tracks which item is selected.
 * Initialize regenerates every item, selects the first one, which raises ListItemSelectedEvent,
 * and scrolls back to the top after a fixed-update wait. Each item forwards its clicks to
 * selection, and one DOTween sequence fades and slides the items in one after another.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AchievementItemListController : MonoBehaviour
{
    public ScrollRect scroller;
    public Transform itemContainer;
    public AchievementListItem listItemPrefab;

    public float listItemsTransitionInterval = 0.1f;
    public float listItemsTransitionDuration = 0.2f;
    public float listItemsTransitionSlideOffset = 100f;

    private List<AchievementListItem> _listItems = new List<AchievementListItem>();

    public List<AchievementListItem> listItems
    {
        get
        {
            return _listItems;
        }
        private set
        {
            _listItems = value;
        }
    }

    public event System.Action<AchievementListItem> ListItemSelectedEvent;

    public AchievementListItem selectedListItem
    {
        get;
        private set;
    }

    IList<AchievementData> achievementDataList;

    public void Initialize(IList<AchievementData> achievementDataList)
    {
        this.achievementDataList = achievementDataList;

        GenerateListItems();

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

    /// <summary>
    /// A verticalNormalizedPosition of 1 is the top of the content; it is applied after a
    /// fixed-update wait rather than directly inside Initialize.
    /// </summary>
    IEnumerator DelayResetScroller()
    {
        yield return new WaitForFixedUpdate();

        scroller.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Kept across calls so a regeneration can kill the previous staggered transition before
    /// starting a new one.
    /// </summary>
    Sequence listItemsTransitionSequence;

    void GenerateListItems()
    {
        // Destroy previous items if any
        for (int i = 0; i < listItems.Count; i++)
        {
            Destroy(listItems[i].gameObject);
        }
        listItems.Clear();

        // Create new items
        for (int i = 0; i < this.achievementDataList.Count; i++)
        {
            CreateListItem(this.achievementDataList[i]);
        }

        // Setup transition
        if (listItemsTransitionSequence != null)
        {
            listItemsTransitionSequence.Kill();
        }

        listItemsTransitionSequence = DOTween.Sequence();

        for (int i = 0; i < listItems.Count; i++)
        {
            var listItem = listItems[i];

            listItem.canvasGroup.alpha = 0f;

            // Item i starts at i times the interval: with 0.1 s interval and 0.2 s duration, item
            // 3 fades from 0.3 s to 0.5 s, overlapping item 2.
            listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, listItem.canvasGroup.DOFade(1f, listItemsTransitionDuration));
            // From() places each item offset to the right by the slide distance (100 by default)
            // and moves it back to its current local x.
            listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, listItem.transform.DOLocalMoveX(listItem.transform.localPosition.x + listItemsTransitionSlideOffset, listItemsTransitionDuration).From());
        }
    }

    void CreateListItem(AchievementData achievementData)
    {
        AchievementListItem listItem = Instantiate<AchievementListItem>(listItemPrefab);
        listItem.Initialize(achievementData);
        listItems.Add(listItem);

        // Passing false keeps the prefab's local transform values under the container instead of
        // preserving world position.
        listItem.transform.SetParent(itemContainer, false);
        // The lambda captures this item, so the click handler can look up its index.
        listItem.onClick.AddListener(() => OnListItemClicked(listItem));
    }

    void SelectListItem(int index)
    {
        // Out-of-range indices, such as 0 on an empty list or -1 from IndexOf on an unknown item,
        // change nothing and raise no event.
        if (index < 0 || index >= listItems.Count)
        {
            return;
        }

        selectedListItem = listItems[index];
        selectedListItem.isSelected = true;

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

    void OnListItemClicked(AchievementListItem listItem)
    {
        SelectListItem(listItems.IndexOf(listItem));
    }
}
