/*
 * Base for weapons that fire projectiles. It spawns pooled projectiles that inherit the owner's
 * identity and tag, and it records when the weapon last fired.
 */
using UnityEngine;

public abstract class RangedWeapon : MonoBehaviour
{
    public Entity ownerEntity;
    public float firingInterval = 0.5f;
    public bool autoFire;

    /// <summary>
    /// Subclasses set this when firing, as ProjectileWeaponGroup does with Time.time.
    /// </summary>
    public float lastFiringTime { get; protected set; }

    public abstract void FireAt(Vector3 position);
    public abstract void Fire(Vector3 direction);

    /// <summary>
    /// The prefab's speed is kept and only its direction changes: a prefab velocity (0,0,10) fired
    /// along (3,0,4) becomes (6,0,8). ownerEntity must be assigned, since its tag is copied onto
    /// the projectile.
    /// </summary>
    protected virtual Projectile SpawnProjectile(Projectile projectilePrefab, Vector3 firingPosition, Vector3 direction, Transform fireEffectPrefab)
    {
        var projectile = ObjectPool.Spawn<Projectile>(projectilePrefab, firingPosition);
        projectile.transform.rotation = Quaternion.LookRotation(direction);
        projectile.ownerEntity = ownerEntity;
        projectile.entityTag = ownerEntity.entityTag;
        projectile.velocity = direction.normalized * projectile.velocity.magnitude;

        // The fire effect is optional and is spawned unrotated at the muzzle.
        if (fireEffectPrefab != null)
        {
            ObjectPool.Spawn<Transform>(fireEffectPrefab, firingPosition, Quaternion.identity);
        }

        return projectile;
    }
}
