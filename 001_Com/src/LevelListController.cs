/*
 * Builds a paged grid of level buttons. GenerateLevelList creates the page containers first, then
 * parents each item to page i / itemsPerPage, then adds one bullet per page and moves the scroller
 * to a chosen page after a short wait. Calling it again destroys the previous pages and bullets
 * before rebuilding. Item clicks are passed on as level numbers through LevelSelectedEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;

public class LevelListController : MonoBehaviour {
	/// <summary>
	/// Static, so it outlives a reload of this scene. The info panel sets it when it opens a
	/// level's scene, and it decides which page shows on return.
	/// </summary>
	public static int? lastSelectedLevel;
	
	public int itemsPerPage = 12;
	public LevelListItem listItemPrefab;
	public Transform listItemPagePrefab;
	public Transform listItemPageContainer;
	public Transform pageBulletPrefab;
	public Transform pageBulletContainer;
	public HorizontalScrollSnap scroller;
	
	public event System.Action<int> LevelSelectedEvent;
	
	private List<Transform> pages;
	private List<LevelListItem> listItems;
	private List<Transform> pageBullets;
	
	public void GenerateLevelList(int levelCount) {
		// clean up previous pages
		if(pages != null && pages.Count > 0) {
			// Destroying a page also destroys the items under it, so listItems only needs
			// clearing.
			for(var i = 0; i < pages.Count; i++) {
				Destroy(pages[i].gameObject);
			}
			
			pages.Clear();
			listItems.Clear();
		}
		else {
			pages = new List<Transform>();
			listItems = new List<LevelListItem>();
		}
		
		// calculate page count and generate page containers
		var pageCount = Mathf.CeilToInt((float)levelCount / (float)itemsPerPage);
		for(var i = 0; i < pageCount; i++) {
			var page = Instantiate(listItemPagePrefab);
			pages.Add(page);
			page.SetParent(listItemPageContainer, false);
		}
		
		// generate level list items
		for(var i = 0; i < levelCount; i++) {
			// get item instance
			var listItem = Instantiate(listItemPrefab);
			listItems.Add(listItem);
			
			// parent item to one of the page containers
			var pageIndex = i / itemsPerPage;
			var pageContainer = pages[pageIndex];
			listItem.transform.SetParent(pageContainer, false);
			
			// initialize list item, level list starts from 1, not 0
			var level = i + 1;
			listItem.Initialize(level);
			// listItem is declared inside the loop, so each listener captures its own item.
			listItem.onClick.AddListener(() => {
				OnListItemClick(listItem);
			});
		}
		
		// create page bullets
		GeneratePageBullets(pageCount);
		
		// configure scroller
		scroller.gameObject.SetActive(true);
		
		// calculate scroller target page
		var targetLevel = 1;
		if(lastSelectedLevel.HasValue) {
			// Returns to the level after the last one chosen unless that level is already
			// completed. For example, with 5 chosen and 6 not completed the target is 6; with 6
			// completed it stays 5.
			var nextLevel = lastSelectedLevel.Value + 1;
			var nextLevelCompleted = GameDataManager.gameData.IsLevelCompleted(nextLevel);
			targetLevel = nextLevelCompleted ? lastSelectedLevel.Value : nextLevel;
		}
		else {
			var lastCompletedLevelRecord = GameDataManager.gameData.GetLastCompletedLevelRecord();
			// With no remembered choice, the target is the level after the last completed one
			// unless that was the final level. For example, with 12 of 30 completed the target is
			// 13.
			if(lastCompletedLevelRecord != null && lastCompletedLevelRecord.level < LevelInfoManager.GetLevelTotal()) {
				targetLevel = lastCompletedLevelRecord.level + 1;
			}
		}
		// With 12 per page, level 13 gives 12 / 12 = page 1 and level 12 gives page 0. The clamp
		// keeps a target past the last level on the last page.
		var targetPage = (targetLevel - 1) / itemsPerPage;
		targetPage = Mathf.Clamp(targetPage, 0, pageCount - 1);
		StartCoroutine(DelayGoToPage(targetPage));
	}
	
	private void GeneratePageBullets(int pageCount) {
		// clean up previous page bullets
		if(pageBullets != null && pageBullets.Count > 0) {
			for(var i = 0; i < pageBullets.Count; i++) {
				Destroy(pageBullets[i].gameObject);
			}
			
			pageBullets.Clear();
		}
		else {
			pageBullets = new List<Transform>();
		}
		
		// generate new page bullets
		for(var i = 0; i < pageCount; i++) {
			var pageBullet = Instantiate(pageBulletPrefab);
			pageBullets.Add(pageBullet);
			pageBullet.SetParent(pageBulletContainer, false);
		}
	}
	
	private IEnumerator DelayGoToPage(int pageIndex) {
		// Moves the scroller one fixed-update step later, after the pages built this call are in
		// place.
		yield return new WaitForFixedUpdate();
		scroller.GoToScreen(pageIndex);
	}
	
	private void OnListItemClick(LevelListItem listItem) {
		if(LevelSelectedEvent != null) {
			LevelSelectedEvent(listItem.level);
		}
	}
}
