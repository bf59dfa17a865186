/*
 * Damages any Entity whose collider enters this trigger, unless its layer is outside
 * damageableObjectsLayers or its tag is in ignoreEntityTags. The hit credits ownerEntity, pushes
 * the entity horizontally away from the trigger by up to damageForce, and spawns an optional
 * pooled effect at the entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DamageTrigger : MonoBehaviour
{
    public List<EntityTag> ignoreEntityTags; // Can damage all tags (mobs, players, etc) but not these tags
    public Entity ownerEntity;
    public bool breakDefense;
    public GameObject damageEffectPrefab;

    public int damage = 1;
    public float damageForce = 100.0f;
    /// <summary>
    /// ~0 sets every bit, so all layers are damageable by default.
    /// </summary>
    public LayerMask damageableObjectsLayers = ~0;

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (!LayerHelper.ContainsLayer(damageableObjectsLayers, otherCollider.gameObject.layer))
        {
            return;
        }

        Entity entity = otherCollider.GetComponent<Entity>();
        if (entity == null)
        {
            return;
        }

        if (ignoreEntityTags != null && ignoreEntityTags.Contains(entity.entityTag))
        {
            return;
        }

        entity.ApplyDamage(damage, transform.position, ownerEntity, breakDefense);

        // The direction is normalized and scaled before y is zeroed. An entity above or below the
        // trigger therefore gets less horizontal push than damageForce.
        Vector3 damageDirectionForce = (entity.transform.position - transform.position).normalized;
        damageDirectionForce *= damageForce;
        damageDirectionForce.y = 0.0f;
        entity.AddForce(damageDirectionForce);

        if (damageEffectPrefab != null)
        {
            ObjectPool.Spawn(damageEffectPrefab, entity.transform.position);
        }
    }
}
