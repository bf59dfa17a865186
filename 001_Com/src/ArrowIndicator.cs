/*
 * Turns the indicator and its animator on when the selected player character is in
 * targetCharacters, and off otherwise, checking again on each player-changed event.
 */
using UnityEngine;
using System.Collections.Generic;
using ProjectConstants;

public class ArrowIndicator : MonoBehaviour {
  public List<CharacterId> targetCharacters = new List<CharacterId>();
  public Animator animator;
  public GameObject indicator;

  private PlayerEntity triggerEntity;

  void Start() {
    Singleton<PlayerCharactersManager>.instance.PlayerChangedEvent += OnPlayerChanged;

    PlayerEntity entity = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
    if (entity != null) {
      OnPlayerChanged(entity.characterId);
    }
  }

  void OnDestroy() {
    if (Singleton<PlayerCharactersManager>.instance != null) {
      Singleton<PlayerCharactersManager>.instance.PlayerChangedEvent -= OnPlayerChanged;
    }
  }

  public void ToggleIndicator(bool active) {
    this.animator.enabled = active;
    this.indicator.gameObject.SetActive(active); // must be called after this.animator.enabled
  }

  void OnPlayerChanged(CharacterId characterId) {
    if (targetCharacters.Contains(characterId)) {
      ToggleIndicator(true);
    } else {
      ToggleIndicator(false);
    }
  }
}
