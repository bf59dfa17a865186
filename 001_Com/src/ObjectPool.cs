using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs. Recycle deactivates an instance and keeps it for the next Spawn of
/// the same prefab, so OnDisable and OnEnable are the reset points. Recycling an instance that is
/// already back in the pool does nothing; an object that was not spawned here is destroyed.
/// Pooled instances destroyed with their scene are skipped.
/// </summary>
public static class ObjectPool
{
	private static readonly Dictionary<GameObject, List<GameObject>> pooledInstances = new Dictionary<GameObject, List<GameObject>>();
	private static readonly Dictionary<GameObject, GameObject> prefabsOfInstances = new Dictionary<GameObject, GameObject>();

	public static T Spawn<T>(T prefab) where T : Component
	{
		return prefab == null ? null : Spawn(prefab.gameObject).GetComponent<T>();
	}

	public static T Spawn<T>(T prefab, Vector3 position) where T : Component
	{
		return prefab == null ? null : Spawn(prefab.gameObject, position).GetComponent<T>();
	}

	public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		return prefab == null ? null : Spawn(prefab.gameObject, position, rotation).GetComponent<T>();
	}

	public static GameObject Spawn(GameObject prefab)
	{
		return prefab == null ? null : Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
	}

	public static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		return prefab == null ? null : Spawn(prefab, position, prefab.transform.rotation);
	}

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (prefab == null)
			return null;

		List<GameObject> pool;
		if (pooledInstances.TryGetValue(prefab, out pool))
		{
			pool.RemoveAll(instance => instance == null);
			if (pool.Count > 0)
			{
				GameObject instance = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
				instance.transform.SetParent(null);
				instance.transform.position = position;
				instance.transform.rotation = rotation;
				instance.SetActive(true);
				return instance;
			}
		}

		GameObject newInstance = Object.Instantiate(prefab, position, rotation);
		prefabsOfInstances[newInstance] = prefab;
		return newInstance;
	}

	public static void Recycle(GameObject instance)
	{
		if (instance == null)
			return;

		GameObject prefab;
		if (!prefabsOfInstances.TryGetValue(instance, out prefab))
		{
			Object.Destroy(instance);
			return;
		}

		List<GameObject> pool;
		if (!pooledInstances.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pooledInstances[prefab] = pool;
		}
		if (pool.Contains(instance))
			return;

		instance.SetActive(false);
		pool.Add(instance);
	}
}
