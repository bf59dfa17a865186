/*
 * Damages and shoves any Entity that enters the trigger, unless that entity carries an
 * ElectricFloorProtector.
 */
using UnityEngine;

public class ElectricFloor : MonoBehaviour {

  public GameObject damageEffectPrefab;
  public int damage = 1;
  public float damageForce = 100;

  private void OnTriggerEnter(Collider otherCollider) {
    Entity entity = otherCollider.GetComponent<Entity>();
    if (entity == null) {
      return;
    }

    ElectricFloorProtector protector = entity.GetComponent<ElectricFloorProtector>();
    if (protector != null) {
      return;
    }

    entity.ApplyDamage(damage, transform.position, null);
    // The push points away from the floor's origin, and zeroing y afterwards shrinks it. An entity
    // straight above the origin gets (0,100,0), which flattens to no push at all.
    Vector3 damageForceDir = (entity.transform.position - transform.position).normalized * damageForce;
    damageForceDir.y = 0;
    entity.AddForce(damageForceDir);
    if (damageEffectPrefab != null) {
      ObjectPool.Spawn(damageEffectPrefab, transform.position);
    }
  }

}
