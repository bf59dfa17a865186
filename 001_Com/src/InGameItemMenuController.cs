/*
 * In-game item menu: opening it pauses the game, closing it resumes play, and clicking a list item
 * uses that item. Start attaches the click handler.
 */
using UnityEngine;

public class InGameItemMenuController : UIViewSingleton<InGameItemMenuController> {
    public InGameItemMenuListController itemListController;

    private void Start() {
        itemListController.ListItemClickEvent += OnListItemClick;
    }

    protected override void ActivateView() {
        base.ActivateView();

        GameManager.instance.PauseGame();
    }

    protected override void DeactivateView() {
        base.DeactivateView();

        GameManager.instance.ResumeGame();
    }

    private void OnListItemClick(InGameItemMenuListItem listItem) {
        listItem.Use();
    }
}
