/*
 * Shows the selected player's weapon icon on the primary action button and hides it when no player
 * is selected. ToggleInteractionIcon switches between that icon and the interaction icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class PrimaryActionButton : VirtualButton {
	public Image imageIcon;
	public Image interactionIcon;
	
	/// <summary>
	/// Unity runs a Start that returns IEnumerator as a coroutine, so the wait below delays the
	/// first update.
	/// </summary>
	private IEnumerator Start() {
		// delay the first time update to give PlayerCharactersManager time to complete
		// its initialization at Awake
		yield return new WaitForFixedUpdate();
		
		UpdateImageIcon();
	}
	
	public void UpdateImageIcon() {
		var player = PlayerCharactersManager.instance.selectedPlayer;
		if(player == null) {
			imageIcon.gameObject.SetActive(false);
		}
		else {
			imageIcon.gameObject.SetActive(true);
			imageIcon.sprite = PlayerInfoManager.LoadPlayerWeaponIcon(player.characterId);
		}
	}
	
	public void ToggleInteractionIcon(bool hasInteraction) {
		interactionIcon.gameObject.SetActive(hasInteraction);
		imageIcon.gameObject.SetActive(!hasInteraction);
	}
}
