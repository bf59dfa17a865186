/*
 * Scales a target transform up by scaleMultiplier while the ColliderButton is Down or HeldDown,
 * and eases it back afterwards, checking every frame. Unset fields default to this transform and
 * this object's button.
 */
using UnityEngine;

public class ButtonScaleModifier : MonoBehaviour
{
    private const float TargetScaleEpsilon = 0.0001f;

    public ColliderButton button;
    public Transform target;

    public float scaleMultiplier = 1.2f;
    public float scaleSpeed = 10f;
    
    private Vector3 originalScale;
    private Vector3 targetScale;

    void Awake()
    {
        if (target == null)
        {
            target = transform;
        }
        if (button == null)
        {
            button = GetComponent<ColliderButton>();
        }
        // Read once in Awake, so the pressed scale is always relative to the starting scale and
        // never compounds.
        originalScale = target.localScale;
    }

    void Update()
    {
        if (button.buttonState == ButtonState.Down || button.buttonState == ButtonState.HeldDown)
        {
            targetScale = originalScale * scaleMultiplier;
        }
        else
        {
            targetScale = originalScale;
        }
        // A squared-distance threshold of 0.0001 means writes stop once the scale is within 0.01
        // of the target.
        if ((target.localScale - targetScale).sqrMagnitude > TargetScaleEpsilon)
        {
            target.localScale = Vector3.Lerp(target.localScale, targetScale, Time.deltaTime * scaleSpeed);
        }
    }
}
