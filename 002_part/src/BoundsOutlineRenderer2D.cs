/*
 * Draws a closed rectangle around a collider each frame by computing four corners and passing five
 * positions to a CustomLineRenderer, the fifth repeating the first. Update briefly resets the
 * target transform to identity so the collider bounds report unrotated extents. It then maps the
 * corners back through the saved matrix and restores the transform.
 */
using UnityEngine;

public class BoundsOutlineRenderer2D : MonoBehaviour
{
    private Vector3[] _vertices = new Vector3[4];
    public Vector3[] vertices { get { return _vertices; } }

    public CustomLineRenderer lineRenderer;
    public Collider targetCollider;
    public float offsetZ = -0.1f;

    private void Start()
    {
        lineRenderer.SetVertexCount(5);
    }

    public void Update()
    {
        Transform targetTransform = targetCollider.transform;
        // Captured before the reset, so the corners still follow the real position, rotation and
        // scale.
        Matrix4x4 localToWorld = targetTransform.localToWorldMatrix;
        Quaternion origRotation = targetTransform.rotation;
        Vector3 origLocalScale = targetTransform.localScale;
        Vector3 origPosition = targetTransform.position;
        targetTransform.rotation = Quaternion.identity;
        targetTransform.localScale = Vector3.one;
        targetTransform.position = Vector3.zero;
        Vector3 extents = targetCollider.bounds.extents;
        // Corners lie on the box's -Z face, moved further along Z by offsetZ (-0.1 by default).
        vertices[0] = localToWorld.MultiplyPoint3x4(new Vector3(-extents.x, -extents.y, -extents.z + offsetZ));
        vertices[1] = localToWorld.MultiplyPoint3x4(new Vector3(extents.x, -extents.y, -extents.z + offsetZ));
        vertices[2] = localToWorld.MultiplyPoint3x4(new Vector3(extents.x, extents.y, -extents.z + offsetZ));
        vertices[3] = localToWorld.MultiplyPoint3x4(new Vector3(-extents.x, extents.y, -extents.z + offsetZ));
        int i;
        for (i = 0; i < 4; ++i)
        {
            lineRenderer.SetPosition(i, vertices[i]);
        }
        lineRenderer.SetPosition(4, vertices[0]);
        targetTransform.rotation = origRotation;
        targetTransform.localScale = origLocalScale;
        targetTransform.position = origPosition;
    }
}
