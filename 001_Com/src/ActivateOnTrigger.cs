/*
 * Switches every non-null object in the list on, or off when deactivate is set, once a collider
 * carrying a PlayerEntity touches this trigger. onEnter chooses the moment: true acts on entering
 * and false on leaving, and the other callback then does nothing.
 */
using UnityEngine;

public class ActivateOnTrigger : MonoBehaviour
{
    public bool onEnter = true;
    public GameObject[] objects;
    public bool deactivate;

    private void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null && onEnter)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                {
                    continue;
                }

                // The state is set, not toggled, so a player entering again leaves the objects as
                // they already are.
                objects[i].SetActive(!deactivate);
            }
        }
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null && !onEnter)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                {
                    continue;
                }

                objects[i].SetActive(!deactivate);
            }
        }
    }
}
