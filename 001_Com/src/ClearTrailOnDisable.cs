/*
 * Clears a trail when disabled, so re-enabling draws no streak from old positions.
 */
using UnityEngine;

public class ClearTrailOnDisable : MonoBehaviour {
    public TrailRenderer trail;

    void OnDisable() {
        if(trail != null) {
            trail.Clear();
        }
    }
}
