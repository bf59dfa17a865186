/*
 * Builds a ribbon mesh from a list of points, two vertices per point spread sideways by half its
 * width, with per-point colors and UVs running from 0 to 1 along the line. SetVertexCount sizes
 * the points, mesh arrays, triangles and UVs and resets colors and widths. The setters edit
 * points, and UpdateMesh rebuilds positions on Start and before each camera renders the object.
 * Sideways offsets come from a cross product with a fixed back vector, so the ribbon is laid out
 * in the XY plane.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomLineVertex
{
    public Vector3 position = Vector3.zero;
    public Color color = Color.white;
    public float width = 1f;
}

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class CustomLineRenderer : MonoBehaviour
{
    private Mesh mesh;
    private int[] indices;
    private Vector2[] UVs;
    
    private List<CustomLineVertex> points;

    public float startWidth = 1f;
    public float endWidth = 1f;

    public Color startColor = Color.white;
    public Color endColor = Color.white;

    /// <summary>
    /// Runs before any Start, so another component can call SetVertexCount from its own Start, as
    /// the outline renderer does.
    /// </summary>
    private void Awake()
    {
        mesh = new Mesh();
        points = new List<CustomLineVertex>();
        GetComponent<MeshFilter>().sharedMesh = mesh;
    }

    private void Start()
    {
        UpdateMesh(Camera.main);
    }

    private void OnWillRenderObject()
    {
        UpdateMesh(Camera.current);
    }

    /// <summary>
    /// Needs at least two points and mesh arrays already sized to points.Count * 2 by
    /// SetVertexCount.
    /// </summary>
    private void UpdateMesh(Camera renderCamera)
    {
        if (points.Count < 2)
        {
            return;
        }

        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        Color[] colors = mesh.colors;

        Vector3 prevDir = Vector3.zero;

        for (int i = 0; i < points.Count; ++i)
        {
            Vector3 cameraPos = Vector3.back;
            Vector3 dirToNext;
            // The last point has no next segment, so it reuses the first segment's direction,
            // which matches a closed loop whose last point equals its first.
            if (i == (points.Count - 1))
            {
                dirToNext = points[1].position - points[0].position;
            }
            else
            {
                dirToNext = points[i + 1].position - points[i].position;
            }

            Vector3 perpendicularAxis = Vector3.Cross(dirToNext, cameraPos);

            Vector3 perpendicularDir = perpendicularAxis.normalized;
            // Averages the previous and current side directions; at i = 0 prevDir is zero, so the
            // plain perpendicular is used. Example: along +X the side is +Y, and turning to +Y the
            // side is -X, so the corner offset points along (-0.707, 0.707, 0) with length
            // width/2.
            Vector3 miterDirection = (prevDir + perpendicularDir).normalized;
            Vector3 miter = miterDirection * points[i].width / 2;

            vertices[i * 2 + 0] = points[i].position - miter;
            vertices[i * 2 + 1] = points[i].position + miter;

            normals[i * 2 + 0] = normals[i * 2 + 1] = cameraPos;

            colors[i * 2 + 0] = colors[i * 2 + 1] = points[i].color;

            prevDir = perpendicularDir;
        }

        // The first pair is replaced by the last, which was computed with the closing corner's
        // averaged direction, so a loop's seam matches.
        vertices[0] = vertices[(points.Count - 1) * 2];
        vertices[1] = vertices[(points.Count - 1) * 2 + 1];

        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.colors = colors;
        mesh.uv = UVs;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }

    public void SetVertexCount(int vertexCount)
    {
        // A cap of 32767 points keeps the two vertices per point at or below 65534.
        vertexCount = Mathf.Clamp(vertexCount, 0, 32767);

        if (points.Count > vertexCount)
        {
            points.RemoveRange(vertexCount, points.Count - vertexCount);
        }

        while (points.Count < vertexCount)
        {
            points.Add(new CustomLineVertex());
        }

        mesh.Clear();
        mesh.vertices = new Vector3[points.Count * 2];
        mesh.normals = new Vector3[points.Count * 2];
        mesh.colors = new Color[points.Count * 2];

        // There are six indices per point, but only Count-1 quads are filled; the final six stay
        // 0, a triangle with no area.
        indices = new int[points.Count * 6];
        UVs = new Vector2[points.Count * 2];

        for (int i = 0; i < points.Count - 1; i++)
        {
            // For quad i the triangles are (2i, 2i+1, 2i+2) and (2i+3, 2i+2, 2i+1); for i = 0
            // these are (0,1,2) and (3,2,1).
            indices[i * 6 + 0] = i * 2;
            indices[i * 6 + 1] = i * 2 + 1;
            indices[i * 6 + 2] = i * 2 + 2;
            indices[i * 6 + 3] = i * 2 + 3;
            indices[i * 6 + 4] = i * 2 + 2;
            indices[i * 6 + 5] = i * 2 + 1;
        }

        for (int i = 0; i < points.Count; ++i)
        {
            // u = i/(Count-1), so five points give 0, 0.25, 0.5, 0.75 and 1; v is 0 on the minus
            // side and 1 on the plus side. With one point, 0/0 gives NaN.
            UVs[i * 2 + 0] = UVs[i * 2 + 1] = new Vector2((float)i / (points.Count - 1), 0);
            UVs[i * 2 + 1].y = 1;
        }

        mesh.SetTriangles(indices, 0);

        // These overwrite any per-point colors and widths, so per-point setters must be called
        // after SetVertexCount.
        SetColor(startColor, endColor);
        SetWidth(startWidth, endWidth);
    }

    public void SetPosition(int pointIndex, Vector3 position)
    {
        if ((pointIndex < 0) || (pointIndex >= points.Count))
        {
            return;
        }

        points[pointIndex].position = position;
    }

    public void SetWidth(int pointIndex, float width)
    {
        if ((pointIndex < 0) || (pointIndex >= points.Count))
        {
            return;
        }

        points[pointIndex].width = width;
    }

    public void SetColor(int pointIndex, Color color)
    {
        if ((pointIndex < 0) || (pointIndex >= points.Count))
        {
            return;
        }

        points[pointIndex].color = color;
    }

    /// <summary>
    /// The parameters shadow the fields, which stay unchanged and are reapplied by the next
    /// SetVertexCount. Example: five points going from 1 to 0 get widths 1, 0.75, 0.5, 0.25 and 0.
    /// </summary>
    public void SetWidth(float startWidth, float endWidth)
    {
        for (int i = 0; i < points.Count; ++i)
        {
            points[i].width = Mathf.Lerp(startWidth, endWidth, (float)i / (points.Count - 1));
        }
    }

    public void SetColor(Color startColor, Color endColor)
    {
        for (int i = 0; i < points.Count; ++i)
        {
            points[i].color = Color.Lerp(startColor, endColor, (float)i / (points.Count - 1));
        }
    }
}
