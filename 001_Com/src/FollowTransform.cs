/*
 * Copies a target's pose plus offsets each frame, in Update or LateUpdate as chosen; LateUpdate
 * runs after all Update calls, so it picks up the target's final pose for that frame.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour {

    public enum UpdateType {
        Normal,
        Late
    }

    public Transform target;
    public Vector3 positionOffset;
    public Quaternion rotationOffset;
    public UpdateType updateType;

    void Update() {
        if(updateType == UpdateType.Normal) {
            UpdateTransform();
        }
    }

    void LateUpdate() {
        if(updateType == UpdateType.Late) {
            UpdateTransform();
        }
    }

    void UpdateTransform() {
        if(target == null) {
            return;
        }

        transform.rotation = target.rotation * rotationOffset;
        transform.position = target.position;
        // The offset is in the target's local axes: with the target rotated 90° about Y, offset
        // (0,0,1) becomes (1,0,0).
        transform.position += target.rotation * positionOffset;
    }
}
