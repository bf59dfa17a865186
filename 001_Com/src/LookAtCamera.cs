/*
 * Turns the object every frame to face a camera, using the main camera when none is assigned.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {
    public Camera targetCamera;
    public Vector3 upwards = Vector3.up;
    public float lookDirectionSign = 1f;

    void Awake() {
        if(targetCamera == null)
            targetCamera = Camera.main;
    }

    void Update() {
        // A lookDirectionSign of -1 points the forward axis away from the camera instead.
        transform.rotation = Quaternion.LookRotation((targetCamera.transform.position - transform.position) * lookDirectionSign, upwards);
    }
}
