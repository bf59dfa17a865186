/*
 * Turns this object each frame toward the level goal on the horizontal plane, easing by
 * lookAtSpeed times GameTime.unscaledDeltaTime. It does nothing while no goal exists.
 */
using UnityEngine;

public class DestinationIndicator : MonoBehaviour
{
    public float lookAtSpeed = 20.0f;
    
    private void Update()
    {
        if (Singleton<LevelGoalTrigger>.instance == null)
        {
            return;
        }

        Transform levelGoalTriggerTransform = Singleton<LevelGoalTrigger>.instance.transform;
        Vector3 targetDirection = levelGoalTriggerTransform.position - transform.position;
        // Zeroing y keeps the indicator level, so it only turns around the vertical axis.
        targetDirection.y = 0.0f;

        Quaternion targetRotation = Quaternion.LookRotation(targetDirection);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, lookAtSpeed * GameTime.unscaledDeltaTime);
    }
}
