/*
 * Mirrors a camera's output horizontally by negating projection x each frame, and inverts culling
 * while rendering because mirrored triangles reverse their winding.
 */
using UnityEngine;

public class MirrorCamera : MonoBehaviour {

    Camera targetCamera;

    void Awake() {
        targetCamera = GetComponent<Camera>();
    }

    void OnPreCull() {
        // Resetting first keeps the flip from compounding across frames.
        targetCamera.ResetWorldToCameraMatrix();
        targetCamera.ResetProjectionMatrix();
        targetCamera.projectionMatrix = targetCamera.projectionMatrix * Matrix4x4.Scale(new Vector3(-1.0f, 1.0f, 1.0f));
    }

    void OnPreRender() {
        GL.invertCulling = true;
    }

    void OnPostRender() {
        GL.invertCulling = false;
    }
}
