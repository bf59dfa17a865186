/*
 * A collectible that adds itself to RayaLevelManager's total on Start and to the collected count
 * when a PlayerEntity enters its trigger. Rotation and effects run only while its renderer is
 * visible, switched by the visibility relay's events.
 */
using UnityEngine;

public class RayaGreenPacket : Entity
{
    public VisibilityEventRelay rendererVisibilityEventRelay;
    public AutoRotate rotator;
    public GameObject effects;

    protected void Start()
    {
        // The total is the sum of every packet's Start, so it is complete only once all packets
        // have started.
        RayaLevelManager.instance.totalGreenPacketCount++;

        rendererVisibilityEventRelay.BecameVisibleEvent += OnRendererVisibilityEventRelay_BecameVisible;
        rendererVisibilityEventRelay.BecameInvisibleEvent += OnRendererVisibilityEventRelay_BecameInvisible;
    }

    protected void Collect()
    {
        Kill(true);
        RayaLevelManager.instance.collectedGreenPacketCount++;
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        if (player != null)
        {
            // Automatically collected if player touches it
            Collect();
        }
    }

    void OnRendererVisibilityEventRelay_BecameVisible(VisibilityEventRelay sender)
    {
        rotator.enabled = true;
        effects.SetActive(true);
    }

    void OnRendererVisibilityEventRelay_BecameInvisible(VisibilityEventRelay sender)
    {
        rotator.enabled = false;
        effects.SetActive(false);
    }
}
