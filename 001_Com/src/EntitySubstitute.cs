/*
 * Forwards hurt state, damage and force to originalEntity, so hits on this object's colliders land
 * on that entity instead.
 */
using UnityEngine;

public class EntitySubstitute : Entity {

  public Entity originalEntity;

  public override bool isHurt {
    get {
      return originalEntity.isHurt;
    }
  }

  public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense = false, float hurtDuration = -1) {
    originalEntity.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration);
  }

  public override void AddForce(Vector3 force) {
    originalEntity.AddForce(force);
  }
}
