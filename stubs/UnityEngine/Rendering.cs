// Stand-in for more of UnityEngine's rendering: a camera's projection between screen, viewport and
// world points (from its transform, orthographic size or field of view, and pixel rect; the camera
// looks along its forward axis), RectTransformUtility's screen point to a rect's local or world
// point, GL's state (kept, nothing drawn), Gizmos (draw nothing), and Mesh, MeshFilter,
// LineRenderer, TrailRenderer and ParticleSystem as holders that keep their values (a line its
// points, a particle system whether it plays and the particles set on it). Nothing is drawn and no
// particle is emitted.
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
            bool hit = ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 worldPoint);
            localPoint = hit ? (Vector2)rect.InverseTransformPoint(worldPoint) : Vector2.zero;
            return hit;
        }

        /// <summary>As ScreenPointToLocalPointInRectangle, the point on the rect's plane in world space.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - 100f), Vector3.forward);
            Vector3 normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(along) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / along;
            if (distance < 0f) return false;
            worldPoint = ray.GetPoint(distance);
            return true;
        }
    }

    /// <summary>The low-level graphics state the code sets; it is kept, nothing is drawn.</summary>
    public static class GL
    {
        public static bool invertCulling { get; set; }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>As in Unity, vertices fewer than the triangles reference are refused (an error is
    /// logged and the old ones kept); Clear empties the mesh.</summary>
    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        Color[] _colors = new Color[0];
        Vector2[] _uv = new Vector2[0];
        int[] triangles = new int[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set
            {
                if (triangles.Length > 0 && value.Length <= System.Linq.Enumerable.Max(triangles)) { Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array."); return; }
                _vertices = (Vector3[])value.Clone();
            }
        }
        public void Clear() { _vertices = new Vector3[0]; _normals = new Vector3[0]; _colors = new Color[0]; _uv = new Vector2[0]; triangles = new int[0]; }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
        public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
        public void SetTriangles(int[] triangles, int submesh) { this.triangles = (int[])triangles.Clone(); }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh sharedMesh { get; set; }
        /// <summary>This filter's own mesh: on first use a copy of the shared mesh (an empty mesh
        /// without one), which then becomes the shared mesh too.</summary>
        public Mesh mesh
        {
            get
            {
                if (_mesh == null)
                {
                    _mesh = new Mesh { name = sharedMesh != null ? sharedMesh.name + " Instance" : "" };
                    if (sharedMesh != null) { _mesh.vertices = sharedMesh.vertices; _mesh.normals = sharedMesh.normals; _mesh.colors = sharedMesh.colors; _mesh.uv = sharedMesh.uv; }
                    sharedMesh = _mesh;
                }
                return _mesh;
            }
            set { _mesh = value; sharedMesh = value; }
        }
    }

    /// <summary>Keeps its points, two at first as in Unity ((0, 0, 0) and (0, 0, 1)): SetVertexCount
    /// resizes them (keeping the first ones, new ones at the origin), SetPosition sets one.</summary>
    public class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, Vector3.forward };

        public float startWidth { get; private set; }
        public float endWidth { get; private set; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, Mathf.Max(0, count)); }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition: index " + index + " out of bounds (" + positions.Length + " points)");
                return;
            }
            positions[index] = position;
        }
    }

    /// <summary>No trail is drawn; Clear empties the (always empty) trail.</summary>
    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    /// <summary>
    /// Emits nothing. isPlaying is true from Play until Stop (a system plays on, as a looping one
    /// does); SetParticles keeps a copy of the first size particles given (none for null), Clear
    /// removes them.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        Particle[] particles = new Particle[0];

        public float duration { get; set; } = 5f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        /// <summary>Removes the particles set on it.</summary>
        public void Clear() { particles = new Particle[0]; }
        public void SetParticles(Particle[] particles, int size)
        {
            int count = particles == null ? 0 : Mathf.Clamp(size, 0, particles.Length);
            this.particles = new Particle[count];
            if (count > 0) System.Array.Copy(particles, this.particles, count);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
        }
    }
}
