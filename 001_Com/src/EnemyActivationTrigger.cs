using System.Collections;
using UnityEngine;

/// <summary>
/// Activate all enemies when player triggers the collider
/// </summary>
public class EnemyActivationTrigger : MonoBehaviour
{
    public GameObject[] enemies;
    public Transform spawnEffectPrefab; // spawn effect prefab spawns when enemy are about to activate

    public float activationInterval = 0.3f; // interval between the activation of enemies
    public float activationDelay = 0.1f; // delay time to start activating enemies (delay after trigger entered)
    public float spawnDelay = 0.1f; // delay time after spawn effect spawned and start activating enemy

    bool isTriggered;

    void Start()
    {
        // Enemies start hidden and are hidden again if the trigger is disabled, even after
        // activation.
        DeactivateEnemies();
    }

    void OnDisable()
    {
        DeactivateEnemies();
    }

    public void Trigger()
    {
        if (isTriggered)
            return;

        isTriggered = true;

        StartCoroutine(ActivateEnemies());
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        if (isTriggered)
            return;

        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

        // Invisible players pass through without triggering; the trigger fires at most once.
        if (player != null && !player.invisible)
        {
            Trigger();
        }
    }

    void DeactivateEnemies()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null) continue;

            enemies[i].SetActive(false);
        }
    }

    IEnumerator ActivateEnemies()
    {
        yield return new WaitForSeconds(activationDelay);

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null) continue;

            // The spawn effect and its extra delay apply only to objects on the "Enemy" layer;
            // other objects just activate in turn.
            if (spawnEffectPrefab != null && enemies[i].layer == LayerMask.NameToLayer("Enemy"))
            {
                ObjectPool.Spawn(spawnEffectPrefab, enemies[i].transform.position);

                yield return new WaitForSeconds(spawnDelay);
            }

            enemies[i].SetActive(true);

            // The interval wait also runs after the last enemy, delaying nothing else.
            yield return new WaitForSeconds(activationInterval);
        }
    }

    void OnDrawGizmos()
    {
        if (enemies != null && enemies.Length > 0)
        {
            // draw line to enemies as reference to level designer

            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i] == null) continue;

                Debug.DrawLine(enemies[i].transform.position, transform.position);
            }
        }
    }
}
