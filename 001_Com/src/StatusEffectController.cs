/*
 * Keeps the status effects on one entity: each is a pooled prefab loaded from Resources by its
 * class name, parented here and placed at the owner plus an offset. Add keeps at most one effect
 * per type, each add or remove raises an event, and removing recycles the effect's object to the
 * pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatusEffectController : MonoBehaviour {
	private const string StatusEffectPrefabDirectorynResources = "StatusEffects";

	public Entity owner;
	public Vector3 effectPositionOffset;

	public event Action<StatusEffect> EffectAddedEvent;
	public event Action<StatusEffect> EffectRemovedEvent;

	protected List<StatusEffect> effects = new List<StatusEffect>();

	/// <summary>
	/// Without a duration the effect prefab's own duration is used. An effect of the same type
	/// already running is restarted instead of stacked, so a boost's saved original value is kept.
	/// </summary>
	public void Add<T>(float? duration = null) where T : StatusEffect
	{
		StatusEffect runningEffect = effects.Find(effect => effect is T);
		if (runningEffect != null) {
			runningEffect.ReActivate();
			return;
		}

		var statusEffect = CreateStatusEffect<T>();
		if (statusEffect != null) {
			effects.Add(statusEffect);
			statusEffect.Initialize(this, duration ?? statusEffect.duration);

			if (EffectAddedEvent != null)
				EffectAddedEvent(statusEffect);
		}
	}

	public bool HasEffect<T>() where T : StatusEffect
	{
		for (int i = 0; i < effects.Count; i++) {
			if (effects[i] is T)
				return true;
		}
		return false;
	}

	public void Remove(StatusEffect effect)
	{
		if (effect != null) {
			effects.Remove(effect);

			if (EffectRemovedEvent != null)
				EffectRemovedEvent(effect);

			ObjectPool.Recycle(effect.gameObject);
		}
	}

	public void RemoveEffectsOnHurt()
	{
		for (int i = 0; i < effects.Count; i++) {
			var effect = effects[i];
			if (effect != null && effect.removeOnHurt) {
				Remove(effect);
				// Remove shrinks the list, so the index steps back to visit the element that moved
				// into this slot.
				i--;
			}
		}
	}

	public void ClearAll()
	{
		for (int i = 0; i < effects.Count; i++) {
			var effect = effects[i];
			if (effect != null) {
				Remove(effect);
				i--;
			}
		}
		// The loop skips null entries, so Clear drops them.
		effects.Clear();
	}

	public StatusEffect CreateStatusEffect<T>() where T : StatusEffect
	{
		// Adding StunStatusEffect loads the prefab at StatusEffects/StunStatusEffect.
		string prefabPath = string.Format("{0}/{1}", StatusEffectPrefabDirectorynResources, typeof(T).Name);
		var prefab = Resources.Load<GameObject>(prefabPath);

		if (prefab != null) {
			var prefabInstance = ObjectPool.Spawn(prefab);
			prefabInstance.transform.SetParent(transform);
			prefabInstance.transform.position = owner.transform.position + effectPositionOffset;

			return prefabInstance.GetComponent<StatusEffect>();
		}
		return null;
	}
}
