/*
 * Drops currency pickups worth a given total, splitting the total greedily into the largest prefab
 * values that fit and launching each pickup with a random outward push. Start sorts the prefabs by
 * value once; until then, SpawnCron does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LootManager : Singleton<LootManager>
{
    public Cron[] cronPrefabs;

    public float spawnForceMin = 10f;
    public float spawnForceMax = 30f;
    public float spawnAngleRange = 30f;
    public float spawnRadius = 0.5f;

    List<Cron> orderedCronPrefebs;

    void Start()
    {
        orderedCronPrefebs = cronPrefabs.OrderBy(i => i.value).ToList();
    }

    public void SpawnCron(Vector3 origin, int value)
    {
        if (orderedCronPrefebs == null)
        {
            return;
        }

        int remainingValue = value;
        // Example: with prefab values 1, 5 and 10, a total of 27 spawns pickups worth 10, 10, 5, 1
        // and 1.
        while (remainingValue > 0)
        {
            Cron cronPrefab = null;
            for (int i = orderedCronPrefebs.Count - 1; i >= 0; i--)
            {
                int cronPrefabValue = orderedCronPrefebs[i].value;
                if (cronPrefabValue <= remainingValue)
                {
                    cronPrefab = orderedCronPrefebs[i];
                    remainingValue -= cronPrefabValue;
                    break;
                }
            }

            Cron cron = ObjectPool.Spawn(cronPrefab);

            Vector3 cronAngle = new Vector3();
            cronAngle.x = Random.Range(-spawnAngleRange, spawnAngleRange);
            cronAngle.z = Random.Range(-spawnAngleRange, spawnAngleRange);
            // Tilts straight up by up to spawnAngleRange degrees about x and z, giving a cone of
            // directions. The pickup starts spawnRadius along that direction and is pushed the
            // same way.
            Vector3 spawnDirection = Quaternion.Euler(cronAngle) * Vector3.up;

            Vector3 spawnPoint = origin + spawnDirection * spawnRadius;
            cron.transform.position = spawnPoint;

            float cronSpawnForce = Random.Range(spawnForceMin, spawnForceMax);
            Vector3 cronSpawnDirection = (spawnPoint - origin).normalized;

            cron.AddForce(cronSpawnDirection * cronSpawnForce);
        }
        
    }
}
