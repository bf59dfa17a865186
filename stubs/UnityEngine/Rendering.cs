// Stand-in for more of UnityEngine's rendering: a camera's projection between screen, viewport and
// world points (from its transform, orthographic size or field of view, and pixel rect; the camera
// looks along its forward axis), RectTransformUtility's screen point to a rect's local point, GL's
// state (kept, nothing drawn), and Mesh, MeshFilter and ParticleSystem as holders that keep their
// values. Nothing is drawn and no particle is emitted.
namespace UnityEngine
{
    /// <summary>The Camera's projection calls (Camera is declared in Components.cs).</summary>
    public static class CameraProjection
    {
        /// <summary>Through the camera's pixel rect: its corners are (0, 0) and (1, 1); z is kept.</summary>
        public static Vector3 ScreenToViewportPoint(this Camera camera, Vector3 position)
        {
            Rect r = camera.pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public static Vector3 ViewportToScreenPoint(this Camera camera, Vector3 position)
        {
            Rect r = camera.pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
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

    public static class RectTransformUtility
    {
        /// <summary>
        /// Where the screen point falls on the rect's plane, in the rect's local space: along the
        /// camera's ray through the point, or, without a camera (an overlay canvas, whose world
        /// units are screen pixels), straight along z from (x, y). False when the ray misses the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - 100f), Vector3.forward);
            Vector3 normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(along) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / along;
            if (distance < 0f) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(distance));
            return true;
        }
    }

    /// <summary>The low-level graphics state the code sets; it is kept, nothing is drawn.</summary>
    public static class GL
    {
        public static bool invertCulling { get; set; }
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
