/*
 * A Cron that counts itself with the GameManager on Start and also records its value there when
 * collected. Its rotator and effects run only while the watched renderer is visible, switched by
 * the VisibilityEventRelay's events.
 */
using UnityEngine;

public class CronBlock : Cron
{
    public VisibilityEventRelay rendererVisibilityEventRelay;
    public AutoRotate rotator;
    public GameObject effects;

    protected override void Start()
    {
        base.Start();

        Singleton<GameManager>.instance.RegisterCronBlock(value);

        rendererVisibilityEventRelay.BecameVisibleEvent += OnRendererVisibilityEventRelay_BecameVisible;
        rendererVisibilityEventRelay.BecameInvisibleEvent += OnRendererVisibilityEventRelay_BecameInvisible;
    }

    protected override void Collect()
    {
        // base.Collect kills the block and adds to the collected count before the block-specific
        // record is made.
        base.Collect();

        Singleton<GameManager>.instance.RecordCollectedCronBlock(value);
    }

    private void OnRendererVisibilityEventRelay_BecameVisible(VisibilityEventRelay sender)
    {
        rotator.enabled = true;
        effects.SetActive(true);
    }

    private void OnRendererVisibilityEventRelay_BecameInvisible(VisibilityEventRelay sender)
    {
        rotator.enabled = false;
        effects.SetActive(false);
    }
}
