/*
 * Kills any Entity whose collider enters this trigger, whatever its tag or hp.
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider otherCollider)
    {
        Entity entity = otherCollider.GetComponent<Entity>();
        if (entity != null)
        {
            entity.Kill();
        }
    }
}
