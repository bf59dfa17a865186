/*
 * A collectable that, with autoDestroy set, lives for life seconds and is then killed without the
 * destruction effect. During its final shrinkDuration seconds it shrinks linearly to zero scale. A
 * player touching it collects it: the cron is killed and value is added to the GameManager's
 * collected count. Kill resets the timer and scale, so the object comes back whole when it is
 * enabled again.
 */
using UnityEngine;

public class Cron : Entity
{
    public int value = 1;
    public bool autoDestroy = true;
    public float life = 1.0f;
    public float shrinkDuration = 0.5f;

    protected float elapsedTime;
    protected Vector3 originalScale;

    protected virtual void Start()
    {
        // The full scale is captured once here, so Kill must restore it before the object is
        // reused.
        originalScale = transform.localScale;
    }

    /// <summary>
    /// Taken again from the pool (LootManager), a collected cron is whole again.
    /// </summary>
    void OnEnable()
    {
        ResetStats();
    }

    protected virtual void Update()
    {
        elapsedTime += Time.deltaTime;

        if (autoDestroy)
        {
            if (elapsedTime >= life)
            {
                Kill(false);
            }
            else
            {
                // With life 1 and shrinkDuration 0.5, at elapsedTime 0.75 the rate is 0.25 / 0.5 =
                // 0.5, so the scale is half the original.
                if (life - elapsedTime < shrinkDuration)
                {
                    float rate = ((life - elapsedTime) / shrinkDuration);
                    transform.localScale = Vector3.Lerp(Vector3.zero, originalScale, rate);
                }
            }
        }
    }

    public override void Kill(bool showDestructionEffect = true)
    {
        base.Kill(showDestructionEffect);

        elapsedTime = 0.0f;

        if (transform != null)
        {
            transform.localScale = originalScale;
        }
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null)
        {
            Collect();
        }
    }

    protected virtual void Collect()
    {
        Kill();

        Singleton<GameManager>.instance.collectedCronCount += value;
    }
}
