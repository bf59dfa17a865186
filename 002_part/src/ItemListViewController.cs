/*
 * Turns left-button clicks on list items into selections. On press, Update raycasts from
 * renderCamera and remembers the hit item if itemList contains it. While the button is held, it
 * keeps that item's isPressed in step with whether the pointer still hits it, and on release over
 * the same item it calls SelectItem. A drag on itemList's scrolling controller cancels the pending
 * click, and SelectItem deselects the previous item, marks the new one and raises
 * ItemSelectedEvent.
 */
using UnityEngine;

public class ItemListViewController : MonoBehaviour {
#region Events
	public delegate void ItemSelectedDelegate(IListItem listItem, bool isSelected);

	public event ItemSelectedDelegate ItemSelectedEvent;
#endregion

#region Properties
	public Camera renderCamera;
	public string renderCameraTag = "MainCamera";

	public ItemList itemList;
#endregion

#region Fields
	private IListItem selectedListItem;
	private IListItem clickedListItem;
#endregion

#region Unity Lifecycle
	protected void Awake() {
		if (renderCamera == null) {
			renderCamera = CameraHelper.FindCameraByTag(renderCameraTag);
		}
	}

	protected void Update() {
		// Checked before the button tests, so once the list starts dragging the press is dropped
		// and the later release selects nothing.
		if (clickedListItem != null && itemList.scrollingController != null && itemList.scrollingController.isDragging) {
			clickedListItem.isPressed = false;
			clickedListItem = null;
		}

		if (Input.GetMouseButtonDown(0)) {
			// Every new press forgets the previous candidate, including one left over from a
			// release that landed elsewhere.
			clickedListItem = null;
			RaycastHit hitInfo;
			Ray ray = renderCamera.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity)) {
				var listItem = hitInfo.transform.GetComponent(typeof(IListItem)) as IListItem;

				if (listItem != null && itemList.Contains(listItem)) {
					clickedListItem = listItem;
				}
			}
		} else if (Input.GetMouseButton(0) && clickedListItem != null) {
			RaycastHit hitInfo;
			Ray ray = renderCamera.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity)
				&& hitInfo.transform == clickedListItem.itemTransform) {
				clickedListItem.isPressed = true;
			} else {
				clickedListItem.isPressed = false;
			}
		} else if (Input.GetMouseButtonUp(0) && clickedListItem != null) {
			RaycastHit hitInfo;
			Ray ray = renderCamera.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity)
				&& hitInfo.transform == clickedListItem.itemTransform) {
				SelectItem(clickedListItem);
				clickedListItem.isPressed = false;
				clickedListItem = null;
			}
		}
	}
#endregion

#region Public API
	public void SelectItem(IListItem listItem) {
		// Expects a non-null item. A refused item raises the event with false and leaves the
		// current selection unchanged.
		if (!listItem.canSelect) {
			RaiseItemSelectedEvent(listItem, false);
			return;
		}

		if (itemList.Contains(listItem)) {
			var existingSelectedItem = selectedListItem;
			selectedListItem = listItem;

			// Selecting the already selected item keeps it selected and raises the event again.
			if (existingSelectedItem != null && existingSelectedItem != listItem) {
				existingSelectedItem.isSelected = false;
			}

			selectedListItem.isSelected = true;
			RaiseItemSelectedEvent(selectedListItem, true);
		}
	}

	public void SelectItem(int index) {
		SelectItem(itemList.GetListItemAt(index));
	}
#endregion

#region Event Functions
	protected void RaiseItemSelectedEvent(IListItem listItem, bool isSelected) {
		// No event fires until some item has been selected, so a refused item before the first
		// selection raises nothing.
		if (selectedListItem != null) {
			var eventHandler = ItemSelectedEvent;

			if (eventHandler != null) {
				eventHandler(listItem, isSelected);
			}
		}
	}
#endregion
}
