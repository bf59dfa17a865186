/*
 * Base for usable items: Use runs the subclass's UseItem effect and then OnUsed, which closes the
 * item menu when the flag is set and a menu instance exists.
 */
using UnityEngine;

public abstract class InGameItemObject : MonoBehaviour {
	public bool shouldCloseItemMenuAfterUsed;

	public abstract void UseItem();

	public virtual void Use() {
		UseItem();
		OnUsed();
	}

	public virtual void OnUsed() {
		if(shouldCloseItemMenuAfterUsed && UIViewSingleton<InGameItemMenuController>.instance != null) {
			UIViewSingleton<InGameItemMenuController>.instance.Close();
		}
	}
}
