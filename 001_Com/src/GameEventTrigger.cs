/*
 * Plays a game event when a player enters, preferring an assigned event object over a named one.
 * By default it then deactivates itself, so it fires once.
 */
using UnityEngine;

public class GameEventTrigger : MonoBehaviour {

  public string eventName;
  public GameEventObject eventObject;
  public bool deactivateOnTriggered = true;

  protected virtual void OnTriggerEnter(Collider otherCollider) {
    PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
    if (player != null) {
      if (eventObject != null) {
        Singleton<GameEventManager>.instance.PlayEvent(eventObject);
      } else if (!string.IsNullOrEmpty(eventName)) {
        Singleton<GameEventManager>.instance.PlayEvent(eventName, OnGameEventInitialization);
      }
      if (deactivateOnTriggered) {
        gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Hook for subclasses to fill in the event created for eventName.
  /// </summary>
  protected virtual void OnGameEventInitialization(GameEventObject eventObject) {
  }

  protected virtual void OnDrawGizmos() {
  }

}
