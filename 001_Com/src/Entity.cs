/*
 * Health, defense and damage handling for a game object, with virtual hooks that subclasses
 * override. A hit goes through ApplyDamage: invulnerability may block it, a short window after the
 * last damaging hit ignores it, and the attacker's multiplier, this entity's defense multiplier
 * and defense adjust it. Whatever remains comes off hp and ends in either Kill or Hurt. Those
 * raise DeathEvent or HurtEvent and tell the optional status effect controller to clear all
 * effects or drop its hurt-removable ones. hp is set to hpMax in Awake, and ResetStats restores it
 * and clears isDestroyed.
 */
using System;
using UnityEngine;

public class Entity : MonoBehaviour
{
    public int hpMax = 10;
    public EntityTag entityTag;
    public int defense = 0;
    public bool destroyOnKilled = true;
    public Transform hurtEffectPrefab;
    public Transform destructionEffectPrefab;
    public Vector3 destructionEffectOffset = new Vector3(0f, 0.5f, 0f);
	public ObjectFlasher objectFlasher;
    public Renderer mainRenderer;
	public Collider mainCollider;
    public float damageDuration = 0.2f;
    public float hurtDuration = 0.2f;
    public bool destroyable = true;
    public bool invulnerable = false;
    public LayerMask invulnerableObjectLayers = 0;
    public StatusEffectController statusEffectController;
    public float attackMultiplier = 1f;
    public float defenseMultiplier = 1f;
    public float speedMultiplier = 1f;

    /// <summary>
    /// Scales every force given to AddForce, so a force of 1 reaches the rigidbody as 60.
    /// </summary>
    float rigidbodyForceMultiplier = 60f;
    /// <summary>
    /// Both hurt fields use unscaled time, so the damage and hurt windows keep running while
    /// Time.timeScale is 0.
    /// </summary>
    protected float lastHurtTime = 0;
    protected float currentHurtDuration = 0;

    protected Rigidbody _rigidbody;

    public event Action HurtEvent;
    public event Action DeathEvent;

    public int hp
    {
        get;
        set;
    }

    public virtual bool isHurt
    {
        get
        {
            // True for currentHurtDuration seconds after the last damaging hit; before any hit
            // both fields are 0, so this is false.
            return ((Time.unscaledTime - lastHurtTime) < currentHurtDuration);
        }
    }
    
    public bool isStun
    {
        get
        {
            return (statusEffectController != null && statusEffectController.HasEffect<StunStatusEffect>());
        }
    }

    public bool isDestroyed
    {
        get;
        protected set;
    }

    public bool invisible
    {
        get;
        set;
    }

    protected virtual void Awake()
    {
        hp = hpMax;
        _rigidbody = GetComponent<Rigidbody>();

        // Subscribed only when a controller is assigned; subclasses get the events through the two
        // virtual handlers below.
        if (statusEffectController != null)
        {
            statusEffectController.EffectAddedEvent += OnStatusEffectAdded;
            statusEffectController.EffectRemovedEvent += OnStatusEffectRemoved;
        }
    }

    public virtual bool IsRendererVisible()
    {
        if (mainRenderer != null)
        {
            return mainRenderer.isVisible;
        }

        return false;   
    }

    public void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker)
    {
        ApplyDamage(damage, hitPosition, attacker, false, hurtDuration);
    }

    public void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense)
    {
        ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration);
    }

    public virtual void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration)
    {
        if (invulnerable)
        {
            // A mask value of -1 has every bit set, meaning all layers, so every hit is blocked,
            // even one with no attacker. Otherwise only attackers on a listed layer are blocked,
            // and a null attacker gets through.
            if (invulnerableObjectLayers.value == -1)
            {
                OnHitBlocked();
                return;
            }
            else if (attacker != null && LayerHelper.ContainsLayer(invulnerableObjectLayers, attacker.gameObject.layer))
            {
                OnHitBlocked();
                return;
            }
        }

        // Hits within damageDuration of the last damaging hit are dropped silently. Blocked or
        // zero-damage hits do not restart this window, because lastHurtTime is set only further
        // down.
        if (Time.unscaledTime - lastHurtTime < damageDuration)
        {
            return;
        }

        if (attacker != null)
        {
            // The attacker's boost scales the hit before this entity's defense.
            damage = Mathf.RoundToInt(damage * attacker.attackMultiplier);
        }

        if (!breakDefense)
        {
            // Example: damage 3 against defense 5 becomes -2 and is dropped; a defense boost
            // divides the hit first. breakDefense skips this reduction.
            damage = Mathf.RoundToInt(damage / defenseMultiplier) - defense;
        }

        if (damage <= 0)
        {
            return;
        }

        // The hurtDuration parameter, not the field, sets how long isHurt stays true; the shorter
        // overloads pass the field's value.
        currentHurtDuration = hurtDuration;
        lastHurtTime = Time.unscaledTime;
        hp -= damage;

        // Example: hp 4 taking 5 drops to -1, and Kill then sets it to 0. A non-destroyable entity
        // stays at -1 because Kill returns early.
        if (hp <= 0)
        {
            Kill();
        }
        else
        {
            // Only a hit the entity survives stops its velocity and plays hurt feedback.
            StopVelocity();
            Hurt(attacker, hitPosition);
        }
    }

    /// <summary>
    /// Raises the hurt event first, then spawns a pooled hurt effect at the hit point and flashes
    /// the object; being public, it can play this feedback without changing hp.
    /// </summary>
    public void Hurt(Entity attacker, Vector3 hitPosition)
    {
        OnHurt(attacker);

        if (hurtEffectPrefab != null)
        {
            ObjectPool.Spawn(hurtEffectPrefab, hitPosition);
        }

		if (objectFlasher != null) {
			objectFlasher.Flash ();
		}
    }

    public virtual void AddForce(Vector3 force)
    {
        // Kinematic or missing rigidbodies ignore both forces and velocity resets.
        if (_rigidbody != null && !_rigidbody.isKinematic)
        {
            _rigidbody.AddForce(force * rigidbodyForceMultiplier);
        }
    }

    public virtual void StopVelocity()
    {
        if (_rigidbody != null && !_rigidbody.isKinematic)
        {
            _rigidbody.velocity = Vector3.zero;
        }
    }

    public virtual void ResetStats()
    {
        isDestroyed = false;
        hp = hpMax;
    }

    public virtual void Kill(bool showDestructionEffect = true)
    {
        if (!destroyable)
        {
            return;
        }

        // Death happens once: later calls do nothing until ResetStats clears isDestroyed.
        if (isDestroyed)
        {
            return;
        }

        isDestroyed = true;
        hp = 0;

        if (showDestructionEffect)
        {
            if (destructionEffectPrefab != null)
            {
                ObjectPool.Spawn(destructionEffectPrefab, transform.position + destructionEffectOffset);
            }
        }
        
        // The object is recycled before OnKilled runs, so DeathEvent listeners see an entity
        // already handed to the pool, with isDestroyed true and hp 0.
        if (destroyOnKilled)
        {
            ObjectPool.Recycle(gameObject);
        }

        OnKilled();
    }

    protected virtual void OnKilled()
    {
        if (DeathEvent != null)
        {
            DeathEvent();
        }

        if (statusEffectController != null)
        {
            statusEffectController.ClearAll();
        }
    }

    protected virtual void OnHurt(Entity attacker)
    {
        if (HurtEvent != null)
        {
            HurtEvent();
        }

        if (statusEffectController != null)
        {
            statusEffectController.RemoveEffectsOnHurt();
        }
    }

    /// <summary>
    /// Called when invulnerability turns a hit away.
    /// </summary>
    protected virtual void OnHitBlocked()
    {
    }

    protected virtual void OnStatusEffectAdded(StatusEffect effect)
    {

    }

    protected virtual void OnStatusEffectRemoved(StatusEffect effect)
    {

    }
}
