/*
 * Spawns one cron with a random value at this position through the LootManager, or does nothing if
 * there is none.
 */
using UnityEngine;

public class CronDropper : MonoBehaviour
{
    public int valueMin = 1;
    public int valueMax = 5;

    public void Drop()
    {
        if (Singleton<LootManager>.instance == null)
        {
            return;
        }

        // The integer Random.Range excludes its upper bound, so the +1 makes valueMax reachable.
        int value = Random.Range(valueMin, valueMax + 1);
        Singleton<LootManager>.instance.SpawnCron(transform.position, value);
    }
}
