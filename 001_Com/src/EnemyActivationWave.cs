/*
 * Hides a group of enemies until the wave is activated, then reveals them one at a time, each
 * optionally preceded by a pooled spawn effect, and reports the wave cleared once every assigned
 * enemy is destroyed. Start subscribes to each enemy's DeathEvent, so the clear check reruns after
 * every death.
 */
using System.Collections;
using UnityEngine;

public class EnemyActivationWave : EnemyWave
{
    public Enemy[] enemies;
    public Transform spawnEffectPrefab; // spawn effect prefab spawns when enemy are about to activate

    public float activationInterval = 0.3f; // interval between the activation of enemies
    public float activationDelay = 0.1f; // delay time to start activating enemie

    public float spawnDelay = 0.1f;

    void Start()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null) continue;

            enemies[i].DeathEvent += OnEnemyDestroyed;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();

        DeactivateEnemies();
    }

    public override void Activate()
    {
        base.Activate();

        StartCoroutine(ActivateEnemies());
    }

    void DeactivateEnemies()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null) continue;

            enemies[i].gameObject.SetActive(false);
        }
    }

    IEnumerator ActivateEnemies()
    {
        // A wait is skipped when its duration is zero or negative, so with all three durations at
        // zero every enemy is activated in the same frame.
        if (activationDelay > 0)
            yield return new WaitForSeconds(activationDelay);

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null) continue;

            if (spawnEffectPrefab != null)
            {
                ObjectPool.Spawn(spawnEffectPrefab, enemies[i].transform.position);

                if (spawnDelay > 0)
                    yield return new WaitForSeconds(spawnDelay);
            }

            enemies[i].gameObject.SetActive(true);

            if (activationInterval > 0)
                yield return new WaitForSeconds(activationInterval);
        }
    }

    void OnEnemyDestroyed()
    {
        bool cleared = true;

        // Null slots are ignored, and the first enemy found still alive ends the scan, so
        // OnWaveCleared is called only by the death that leaves none standing.
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null) continue;

            if (!enemies[i].isDestroyed)
            {
                cleared = false;

                break;
            }
        }

        if (cleared)
        {
            OnWaveCleared();
        }
    }

    [ContextMenu("Assign Enemies")]
    void AssignEnemies()
    {
        // Editor context-menu helper that overwrites the array with the Enemy components found on
        // this object and its children.
        enemies = GetComponentsInChildren<Enemy>();
    }

}
