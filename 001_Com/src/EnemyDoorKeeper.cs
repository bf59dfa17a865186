/*
 * Opens a door once every listed enemy is destroyed, rechecking the whole list on each enemy's
 * death event. When selected in the editor, it draws red lines from the door to each enemy.
 */
using UnityEngine;

public class EnemyDoorKeeper : MonoBehaviour {

  public Door door;
  public Enemy[] enemies;

  private void Start() {
    for (int i = 0; i < enemies.Length; ++i) {
      if (enemies[i] == null) { continue; }
      enemies[i].DeathEvent += OnEnemyDestroyed;
    }
  }

  private void OnEnemyDestroyed() {
    bool allEnemiesDestroyed = true;
    for (int i = 0; i < enemies.Length; ++i) {
      // Null slots count as destroyed. If every slot is null, no handler is ever subscribed and
      // the door never opens here.
      if (enemies[i] == null) { continue; }
      if (!enemies[i].isDestroyed) {
        allEnemiesDestroyed = false;
        break;
      }
    }
    if (allEnemiesDestroyed) {
      door.isOpened = true;
    }
  }

  void OnDrawGizmosSelected() {
    if (enemies == null) { return; }
    for (int i = 0; i < enemies.Length; ++i) {
      if (enemies[i] == null) { continue; }
      Gizmos.color = Color.red;
      Gizmos.DrawLine(door.transform.position, enemies[i].transform.position);
    }
  }

}
