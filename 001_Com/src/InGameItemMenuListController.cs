/*
 * Builds the in-game item menu from the player's inventory and forwards item clicks through
 * ListItemClickEvent. On the first enable it creates an entry for each held in-game item, sorted
 * by store order and then by price. On later enables it only removes entries whose quantity has
 * reached zero, so items gained in the meantime are not added. Each enable resets the scroller to
 * the top right away and again after a fixed update.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Store;
using UnityEngine.Events;


public class InGameItemMenuListController : MonoBehaviour
{
    public Transform itemContainer;
    public InGameItemMenuListItem listItemPrefab;
    public ScrollRect scroller;

    private List<InGameItemMenuListItem> listItems;

    public event Action<InGameItemMenuListItem> ListItemClickEvent;

    void OnEnable()
    {
        Initialize();
    }

    void Initialize()
    {
        // The index is stepped back after RemoveAt because removal shifts the later items down:
        // removing index 2 moves the item at 3 into slot 2.
        if (listItems != null)
        {
            for (int i=0; i < listItems.Count; i++)
            {
                if (listItems[i].data.quantity <= 0)
                {
                    Destroy(listItems[i].gameObject);
                    listItems.RemoveAt(i);
                    i--;
                }
            }
        }
        else
        {
            GenerateListItems();
        }
        
        ResetScroller();

        // The same reset is repeated once more after the next fixed update.
        StartCoroutine(DelayResetScroller());
    }

    void GenerateListItems()
    {
        // Get inventory entries
        var entries = GameDataManager.gameData.playerInventory.entries;
        // If there are no entries or no matching items, listItems stays null, so the next enable
        // runs generation again.
        if (entries == null)
            return;

        // filter inventory entries
        var filteredEntries = new List<InventoryEntry>();
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].quantity <= 0)
                continue;

            var def = ItemDataManager.LoadItemDefinition(entries[i].itemId);
            // Only items of type InGameItem belong in this menu.
            if (def.itemType != ItemType.InGameItem)
                continue;

            filteredEntries.Add(entries[i]);
        }

        if (filteredEntries.Count <= 0)
            return;

        // Generate list item
        listItems = new List<InGameItemMenuListItem>();
        for (int i = 0; i < filteredEntries.Count; i++)
        {
            var listItem = Instantiate(listItemPrefab);
            listItem.Initialize(filteredEntries[i]);
            listItems.Add(listItem);
            listItem.transform.SetParent(itemContainer, false);
            // listItem is declared inside the loop, so each click handler captures and reports its
            // own item.
            listItem.onClick.AddListener(() =>
            {
                this.OnListItemClicked(listItem);
            });
        }

        // Sorting happens after the items are parented, so sibling indices are reassigned to
        // match. For example, with sort orders 2 then 1, the second item created moves to the top.
        listItems = listItems.OrderBy(i => i.itemDefinition.storeSortOrder).ThenBy(i => i.itemDefinition.purchasePrice).ToList();
        for (int i = 0; i < listItems.Count; i++)
            listItems[i].transform.SetSiblingIndex(i);
    }

    IEnumerator<WaitForFixedUpdate> DelayResetScroller()
    {
        yield return new WaitForFixedUpdate();

        this.ResetScroller();
    }

    void ResetScroller()
    {
        // In a ScrollRect, a vertical normalized position of 1 is the top.
        scroller.verticalNormalizedPosition = 1f;
    }

    void OnListItemClicked(InGameItemMenuListItem listItem)
    {
        if (this.ListItemClickEvent != null)
            this.ListItemClickEvent(listItem);
    }
}
