using System.Collections;
using UnityEngine;

/// <summary>
/// Activate waves of enemies when player triggers the collider
/// 
/// and enable gameObjects when done
/// </summary>
public class EnemyWavesSpawner : MonoBehaviour
{
    public EnemyWave[] waves;
    public GameObject[] objectsToActivateOnCleared; // low render (animated)

    public float waveActivationInterval = 0.5f; // interval after cleared before activating next [enemy wave]

    // delay to start activating the objects after killing enemies
    public float objectsActivationDelay = 1; 

    bool isTriggered; // started

    int currentWaveIndex;

    void Start()
    {
        for (int i = 0; i < waves.Length; i++)
        {
            if (waves[i] == null) continue;

            waves[i].WaveClearedEvent += OnWaveCleared;
            // Waves start deactivated and only run one at a time when triggered.
            waves[i].Deactivate();
        }

        for (int i = 0; i < objectsToActivateOnCleared.Length; i++)
        {
            if (objectsToActivateOnCleared[i] == null) continue;

            objectsToActivateOnCleared[i].SetActive(false);
        }
    }

    void Trigger()
    {
        if (isTriggered)
            return;

        isTriggered = true;

        StartCoroutine(ActivateWave(0));
    }

    IEnumerator ActivateWave(int waveIndex)
    {
        // Empty slots are passed over, as the clear check does.
        while (waveIndex >= 0 && waveIndex < waves.Length && waves[waveIndex] == null) waveIndex++;

        // No wave asssigned...
        if (waveIndex < 0 || waveIndex >= waves.Length)
            yield break;

        if (waveActivationInterval > 0)
        {
            yield return new WaitForSeconds(waveActivationInterval);
        }

        currentWaveIndex = waveIndex;

        waves[currentWaveIndex].Activate();
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        if (isTriggered)
            return;

        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

        // Unlike the single-trigger version, invisible players also start the waves.
        if (player != null)
        {
            Trigger();
        }
    }

    void OnWaveCleared()
    {
        bool cleared = true;

        for (int i = 0; i < waves.Length; i++)
        {
            if (waves[i] == null) continue;

            // Any uncleared wave, not only the next index, blocks completion; waves advance
            // strictly by index.
            if (!waves[i].isCleared)
            {
                cleared = false;

                break;
            }
        }

        if (cleared)
        {
            OnAllWavesCleared();
        }
        else
        {
            // no current enemy left, activate next wave

            StartCoroutine(ActivateWave(currentWaveIndex + 1));
        }
    }

    void OnAllWavesCleared()
    {
        StartCoroutine(this.WaitFor(objectsActivationDelay, () => 
        {
            for (int i = 0; i < objectsToActivateOnCleared.Length; i++)
            {
                if (objectsToActivateOnCleared[i] == null) continue;

                objectsToActivateOnCleared[i].SetActive(true);
            }
        }));
    }

    [ContextMenu("Assign Waves")]
    void AssignWaves()
    {
        waves = GetComponentsInChildren<EnemyWave>();
    }

}
