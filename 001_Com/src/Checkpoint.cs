/*
 * Records itself as the last checkpoint of any player entering its trigger, so the most recently
 * touched checkpoint wins.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public Transform spawnPoint;

    private void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null)
        {
            playerEntity.lastCheckpoint = this;
        }
    }
}
