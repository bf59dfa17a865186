/*
 * Base for flash effects, where the parameterless Flash uses the configured duration.
 */
using UnityEngine;

public abstract class ObjectFlasher : MonoBehaviour {
    public abstract void Flash(float duration);
    public float duration = 0.12f;
    public int loops = 2;

    public void Flash() {
        Flash(duration);
    }
}
