// Stand-in for more of UnityEngine's rendering: a camera's projection between screen, viewport and
// world points (from its transform, orthographic size or field of view, and pixel rect; the camera
// looks along its forward axis), and Mesh, MeshFilter and ParticleSystem as holders that keep their
// values. Nothing is drawn and no particle is emitted.
namespace UnityEngine
{
    /// <summary>The Camera's projection calls (Camera is declared in Components.cs).</summary>
    public static class CameraProjection
    {
        static Vector3 ScreenToViewportPoint(Camera camera, Vector3 position)
        {
            Rect r = camera.pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        /// <summary>z is the distance in front of the camera.</summary>
        public static Vector3 ViewportToWorldPoint(this Camera camera, Vector3 position)
        {
            Rect r = camera.pixelRect;
            float aspect = r.width / r.height;
            float halfHeight = camera.orthographic ? camera.orthographicSize : position.z * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return camera.transform.position + camera.transform.rotation * local;
        }

        public static Vector3 ScreenToWorldPoint(this Camera camera, Vector3 position)
        {
            return ViewportToWorldPoint(camera, ScreenToViewportPoint(camera, position));
        }

        /// <summary>From the camera's plane through the screen point (parallel rays when orthographic).</summary>
        public static Ray ScreenPointToRay(this Camera camera, Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(camera, position);
            viewport.z = 0f;
            Vector3 origin = camera.orthographic ? ViewportToWorldPoint(camera, viewport) : camera.transform.position;
            viewport.z = 1f;
            return new Ray(origin, camera.orthographic ? camera.transform.forward : ViewportToWorldPoint(camera, viewport) - origin);
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        Color[] _colors = new Color[0];
        Vector2[] _uv = new Vector2[0];
        int[] triangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
        public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
        public void SetTriangles(int[] triangles, int submesh) { this.triangles = (int[])triangles.Clone(); }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
    }
}
