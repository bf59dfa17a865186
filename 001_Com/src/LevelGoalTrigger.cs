/*
 * Wins the level when a player enters, stopping that player's controller first. Unless withoutAli
 * is set, only the Ali character counts.
 */
using UnityEngine;

public class LevelGoalTrigger : Singleton<LevelGoalTrigger> {

  public bool withoutAli = false;

  void Start() {
  }

  void OnTriggerEnter(Collider otherCollider) {
    PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
    if (player != null && (withoutAli ? true : player.characterId == CharacterId.Ali)) {
      player.playerCharacterController.Stop();
      Singleton<GameManager>.instance.WinGame(true);
    }
  }

}
