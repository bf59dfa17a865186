/*
 * Builds the scrolling list of update entries from bundle info, one instantiated item per entry,
 * then selects the first and reports selections through ListItemSelectedEvent. Each rebuild
 * destroys the old items, then plays a staggered sequence in which every item fades in while
 * sliding from an offset into place. The scroller is moved to the top one fixed update later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.Events;

public class GameUpdateItemListController : MonoBehaviour {
	public event Action<GameUpdateListItem> ListItemSelectedEvent;

	public float listItemsTransitionInterval = 0.1f;
	public float listItemsTransitionDuration = 0.2f;
	public float listItemsTransitionSlideOffset = 100f;

	public ScrollRect scroller;
	public Transform itemContainer;
	public GameUpdateListItem listItemPrefab;

	private List<GameUpdateListItem> _listItems = new List<GameUpdateListItem>();
	public List<GameUpdateListItem> listItems {
		get { return _listItems; }
		private set { _listItems = value; }
	}

	public GameUpdateListItem selectedListItem { get; private set; }


	private IList<GameBundleInfo> gameBundleInfoList;
	private Sequence listItemsTransitionSequence;


	public void Initialize(IList<GameBundleInfo> gameBundleInfoList) {
		this.gameBundleInfoList = gameBundleInfoList;

		GenerateListItems();
		SelectListItem(0);

		StartCoroutine(DelayResetScroller());
	}

	public void UpdateList() {
		for (int i = 0; i < listItems.Count; i++) {
			listItems[i].UpdateContent();
		}
	}

	private IEnumerator DelayResetScroller() {
		yield return new WaitForFixedUpdate();
		// A vertical normalized position of 1 shows the top of the content.
		scroller.verticalNormalizedPosition = 1;
	}

	private void GenerateListItems() {
		for (int i = 0; i < listItems.Count; i++) {
			Destroy(listItems[i].gameObject);
		}
		listItems.Clear();

		for (int i = 0; i < gameBundleInfoList.Count; i++) {
			CreateListItem(gameBundleInfoList[i]);
		}


		if (listItemsTransitionSequence != null) {
			// Kill(false) stops the previous sequence without jumping it to its end, so its tweens
			// stop acting on the items just destroyed.
			listItemsTransitionSequence.Kill(false);
		}

		listItemsTransitionSequence = DOTween.Sequence();
		for (int i = 0; i < listItems.Count; i++) {
			GameUpdateListItem listItem = listItems[i];

			listItem.canvasGroup.alpha = 0;

			// Item i starts at i times the interval; e.g. with 0.1 interval and 0.2 duration, the
			// third item fades from 0.2 s to 0.4 s.
			listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, listItem.canvasGroup.DOFade(1, listItemsTransitionDuration));
			// From() makes the move start at the offset position and end at the current one, so
			// each item slides back by listItemsTransitionSlideOffset into place.
			listItemsTransitionSequence.Insert(i * listItemsTransitionInterval, listItem.transform.DOLocalMoveX(listItem.transform.localPosition.x + listItemsTransitionSlideOffset, listItemsTransitionDuration).From());
		}
	}

	private void CreateListItem(GameBundleInfo bundleInfo) {
		GameUpdateListItem listItem = Instantiate(listItemPrefab);
		listItem.Initialize(bundleInfo);
		listItems.Add(listItem);
		// With worldPositionStays false, the item keeps its local transform values under the
		// container.
		listItem.transform.SetParent(itemContainer, false);

		// The lambda captures this item, so its index is looked up at click time.
		listItem.onClick.AddListener(() => { OnListItemClicked(listItem); });
	}

	private void SelectListItem(int index) {
		// Out-of-range indexes, including 0 on an empty list, select nothing and raise no event.
		if (index < 0 || index >= listItems.Count) {
			return;
		}

		selectedListItem = listItems[index];
		selectedListItem.isSelected = true;

		for (int i = 0; i < listItems.Count; i++) {
			if (listItems[i] != selectedListItem) {
				listItems[i].isSelected = false;
			}
		}

		if(ListItemSelectedEvent != null) {
			ListItemSelectedEvent(selectedListItem);
		}
	}

	private void OnListItemClicked(GameUpdateListItem listItem) {
		SelectListItem(listItems.IndexOf(listItem));
	}
}
