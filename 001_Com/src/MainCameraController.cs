/*
 * Smoothly follows a target each LateUpdate, aiming between it and any lock-on target, and can
 * tween the camera to a fixed point with Focus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MainCameraController : Singleton<MainCameraController>
{
    public Transform target;

    public float distance = -10f;
    public float followSpeed = 0.2f;

    public Vector3 offset;
    public float lockOnTargetFocusPercent = 0.5f;

    public Vector3 targetOffset = Vector3.zero;

    TimeScaleController _timeScaleController;

    void Start()
    {
        _timeScaleController = GetComponent<TimeScaleController>();
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        Vector3 focusPosition = target.position + targetOffset;

        if (LockOnController.instance.target != null)
        {
            var targetPosition = LockOnController.instance.target.position;
            // With lockOnTargetFocusPercent at 0.5, the focus is the midpoint between the followed
            // target and the locked target.
            focusPosition = Vector3.Lerp(focusPosition, targetPosition, lockOnTargetFocusPercent);
        }
        
        // distance moves along the camera's forward axis, so the default of -10 sits ten units
        // behind the focus; offset is applied in camera space.
        focusPosition += transform.forward * distance;
        focusPosition += transform.rotation * offset;

        // Blends by followSpeed times the TimeScaleController's delta; Lerp clamps that factor at
        // 1, so larger factors snap straight to the focus.
        transform.position = Vector3.Lerp(transform.position, focusPosition, followSpeed * _timeScaleController.deltaTime);
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    /// <summary>
    /// Uses the same distance and offset as the follow. A true isIndependentUpdate lets the move
    /// run regardless of Time.timeScale.
    /// </summary>
    public IEnumerator Focus(Vector3 targetPosition, float duration, bool isIndependentUpdate)
    {
        Vector3 focusPosition = targetPosition;
        focusPosition += transform.forward * distance;
        focusPosition += transform.rotation * offset;

        var tween = transform.DOMove(focusPosition, duration)
                                .SetUpdate(UpdateType.Late, isIndependentUpdate);

        yield return tween.WaitForCompletion();
    }
}
