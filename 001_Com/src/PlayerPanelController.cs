/*
 * Keeps one stats panel per player. The order of the list decides the layout: index 0 is the
 * active player at full scale, and each other panel takes the positioner at its own index at the
 * inactive scale. The lookup finds a player's panel. Making a panel active swaps it with index 0
 * and tells PlayerCharactersManager to switch players.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerPanelController : Singleton<PlayerPanelController> {
	public GameObject content;
	public PlayerStatsPanelController playerStatsPanelPrefab;
	public Transform[] playerStatsPanelPositioner;
	
	public float inactiveStatsPanelScale = 0.8f;
	
	// private
	private List<PlayerStatsPanelController> playerStatsPanels = new List<PlayerStatsPanelController>();
	/// <summary>
	/// Dictionary.Add throws if the same player entity is added twice.
	/// </summary>
	private Dictionary<PlayerEntity, PlayerStatsPanelController> playerStatsPanelsLookup = new Dictionary<PlayerEntity, PlayerStatsPanelController>();
	
	public void ToggleActive(bool active) {
		content.SetActive(active);
	}
	
	public void AddPlayerStatsPanel(PlayerEntity playerEntity) {
		var playerStatsPanel = Instantiate(playerStatsPanelPrefab);
		playerStatsPanel.Initialize(playerEntity);
		
		playerStatsPanels.Add(playerStatsPanel);
		playerStatsPanelsLookup.Add(playerEntity, playerStatsPanel);
		
		playerStatsPanel.transform.SetParent(content.transform);
		UpdateStatsPanelTransform(playerStatsPanel);
		playerStatsPanel.button.onClick.AddListener(() => {
			OnStatsPanelClick(playerStatsPanel);
		});
	}
	
	private void UpdateStatsPanelTransform(PlayerStatsPanelController playerStatsPanel) {
		var index = this.playerStatsPanels.IndexOf(playerStatsPanel);
		// Needs at least as many positioners as panels, because the index is the panel's position
		// in the list.
		var positioner = playerStatsPanelPositioner[index];
		
		playerStatsPanel.transform.localPosition = positioner.localPosition;
		
		var targetScale = Vector3.one * (index == 0 ? 1f : inactiveStatsPanelScale);
		playerStatsPanel.transform.localScale = targetScale;
	}
	
	public void SetActivePlayerStatsPanel(PlayerEntity playerEntity) {
		// The dictionary indexer throws for an entity that has no panel.
		SetActivePlayerStatsPanel(playerStatsPanelsLookup[playerEntity]);
	}
	
	public void SetActivePlayerStatsPanel(PlayerStatsPanelController playerStatsPanel) {
		var targetIndex = playerStatsPanels.IndexOf(playerStatsPanel);
		if(targetIndex == 0) {
			return; // do nothing if target is at index 0 (already the active player)
		}
		
		var targetStatsPanel = playerStatsPanels[targetIndex];
		var activeStatsPanel = playerStatsPanels[0];
		
		// Swaps the target and index 0. With [A,B,C] and target C at 2: RemoveAt(0) gives [B,C],
		// Insert gives [C,B,C], RemoveAt(2) gives [C,B], and Insert(2, A) gives [C,B,A].
		playerStatsPanels.RemoveAt(0);
		playerStatsPanels.Insert(0, targetStatsPanel);
		playerStatsPanels.RemoveAt(targetIndex);
		playerStatsPanels.Insert(targetIndex, activeStatsPanel);
		
		// Only the two swapped panels change; the others keep their slots.
		UpdateStatsPanelTransform(targetStatsPanel);
		UpdateStatsPanelTransform(activeStatsPanel);
		
		PlayerCharactersManager.instance.SwitchPlayer(targetStatsPanel.playerEntity);
	}
	
	public PlayerStatsPanelController GetActivePlayerStatsPanel() {
		// Throws when no panel has been added.
		return this.playerStatsPanels[0];
	}
	
	public void TogglePlayerStatsPanel(PlayerEntity playerEntity, bool active) {
		playerStatsPanelsLookup[playerEntity].gameObject.SetActive(active);
	}
	
	public void DisplayEnergyInsufficientIndicatorForActivePlayer() {
		GetActivePlayerStatsPanel().sliderEnergy.DisplayEnergyInsufficientIndicator();
	}
	
	private void OnStatsPanelClick(PlayerStatsPanelController playerStatsPanel) {
		SetActivePlayerStatsPanel(playerStatsPanel);
	}
}
