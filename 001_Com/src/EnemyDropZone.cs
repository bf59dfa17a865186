using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Manages enemy spawning around player from above in the area inside 'dropZone'.
/// Once being triggered, spawn enemy from interval with count limit
/// 
/// and enable gameObjects when done
/// </summary>
public class EnemyDropZone : MonoBehaviour
{
    public Collider areaCollider; // only spawn enemies within this area
    public Enemy enemyPrefab;

    public int maxEnemyCount = 10;

    // if CAN spawn when target is alive after spawning ALL thecount of enemies...
    public bool keepSpawning = true; 

    public float activationDelay = 0.5f; // from being triggered

    public float activationInterval = 0.1f; // activating gameObjects' interval
    public GameObject[] gameObjects; // low render (animated)

    public float spawnRadius = 7;
    public float spawnAngleRange = 180f;

    public float spawnIntervalMin = 0.5f;
    public float spawnIntervalMax = 1f;

    public float landedPositionY = 1f;
    public float descendHeight = 10f;
    public float descendDuration = 0.5f;

    public bool selfReset;
    public int resetCount;

    public bool triggerActive; // when player is on the trigger

    PlayerEntity currentTarget;
    float spawnCountdown;

    int spawnedEnemyCount; // from activation
    /// <summary>
    /// Incremented per spawn, decremented on each death event; caps live enemies in keepSpawning
    /// mode.
    /// </summary>
    int existingEnemyCount; // spawn limit

    bool isTriggered;
    int currentResetCount = 0;



    void Start()
    {
        DeactivateGameObjects();
    }

    void OnDisable()
    {
        DeactivateGameObjects();
    }

    void Update()
    {
        if (enemyPrefab == null)
            return;

        // SPAWN LIMIT [spawned enemies' count has NOT reached limit and beyond...]

        if (!keepSpawning && spawnedEnemyCount >= maxEnemyCount)
        {
            // (for [only spawn once] type) activate [other objects] after spawning [enough enemies]

            if (triggerActive)
                Trigger();

            return;
        }

        if (keepSpawning && existingEnemyCount >= maxEnemyCount)
        {
            // ('keepSpawning' type) not to spawn any additional ones
            return;
        }

        // SPAWN CONDITION FULLFILLED

        // If there is NO valid current target (1. not target player, 2. invisible)...
        if (currentTarget == null || !currentTarget.gameObject.activeInHierarchy)
        {
            // reset the spawn target
            currentTarget = null;
            return;
        }

        if (currentTarget.invisible)
        {
            currentTarget = null;
            return;
        }

        spawnCountdown -= Time.deltaTime;

        // spawn enemy at position inside areaCollider (update with clamp + region of map area),
        // away from selected target

        if (spawnCountdown <= 0)
        {
            // Random.Range with floats includes both ends, so each spawn waits 0.5–1 s by default.
            spawnCountdown = Random.Range(spawnIntervalMin, spawnIntervalMax);

            // spawn inside the collider area with offset (circular area)
            float randomAngle = Random.Range(-spawnAngleRange, spawnAngleRange);

            Vector3 randomOffsetVec = new Vector3();

            Bounds areaBounds = areaCollider.bounds;
            // Shrinking by one unit on every axis keeps spawns away from the area edges.
            areaBounds.Expand(new Vector3(-1, -1, -1));

            randomOffsetVec.z = Mathf.Cos(randomAngle * Mathf.Deg2Rad) * spawnRadius;
            randomOffsetVec.x = Mathf.Sin(randomAngle * Mathf.Deg2Rad) * spawnRadius;
            // The offset is in the player's frame: angle 0 is straight ahead, ±180 behind, at
            // spawnRadius distance.
            randomOffsetVec = currentTarget.transform.position + (currentTarget.transform.rotation * randomOffsetVec);
            // Height comes from this zone's position, not the player's.
            randomOffsetVec.y = transform.position.y + landedPositionY;
            randomOffsetVec.x = Mathf.Clamp(randomOffsetVec.x, areaBounds.min.x, areaBounds.max.x); // just in case
            randomOffsetVec.z = Mathf.Clamp(randomOffsetVec.z, areaBounds.min.z, areaBounds.max.z); // just in case

            // spawn rotation, face to target
            Vector3 spawnLookDirection = currentTarget.transform.position - randomOffsetVec;
            // Flattened so enemies face the player horizontally; a spawn exactly on the player
            // would give a zero look vector.
            spawnLookDirection.y = 0;

            Quaternion spawnRotation = Quaternion.LookRotation(spawnLookDirection);

            StartCoroutine(SpawnEnemy(randomOffsetVec, spawnRotation));
        }
    }

    IEnumerator SpawnEnemy(Vector3 position, Quaternion rotation)
    {
        // Counts rise before the descent so the limit holds while enemies are still falling.
        spawnedEnemyCount++;
        existingEnemyCount++;

        // instantiate
        Enemy enemy = Instantiate(enemyPrefab, position, rotation);
        enemy.DeathEvent += OnEnemyKilled;

        // descend tween
        var tween = enemy.transform.DOMove(position + Vector3.up * descendHeight, descendDuration).From();

        // disable any behaviours and hit detection
        enemy.enabled = false;
        enemy.canHit = false;

        yield return tween.WaitForCompletion();
        
        // The enemy may have been destroyed during the descent.
        if (enemy != null)
        {
            enemy.enabled = true;
            enemy.canHit = true;
        }
    }

    void OnEnemyKilled()
    {
        existingEnemyCount--;
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

        if (player != null && !player.invisible)
        {
            currentTarget = player;
        }
    }

    void OnTriggerExit(Collider otherCollider)
    {
        if (currentTarget != null && currentTarget.gameObject == otherCollider.gameObject)
        {
            currentTarget = null;
        }

        // reset when spawned all enemies and all of them are dead

        if (selfReset && (spawnedEnemyCount == maxEnemyCount) && (existingEnemyCount == 0))
        {
            // resetCount 0 means unlimited resets; otherwise self-reset turns off after resetCount
            // resets.
            if ((currentResetCount < resetCount) || resetCount == 0)
            {
                spawnedEnemyCount = 0;
                currentResetCount++;

                if (currentResetCount == resetCount)
                {
                    selfReset = false;
                }
            }
        }
    }

    void DeactivateGameObjects()
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] == null) continue;

            gameObjects[i].SetActive(false);
        }
    }

    IEnumerator ActivateGameObjects()
    {
        yield return new WaitForSeconds(activationDelay);

        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] == null) continue;

            gameObjects[i].SetActive(true);

            yield return new WaitForSeconds(activationInterval);
        }
    }

    public void Trigger()
    {
        // triggerActive works as a one-shot flag: Trigger does nothing unless it is set and clears
        // it.
        if (!triggerActive)
            return;

        triggerActive = false;

        StartCoroutine(ActivateGameObjects());
    }
}
