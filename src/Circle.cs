/*
 * Builds a curved wall-segment mesh at start from the private piece count, arc, radius and height
 * fields. Nine angles from 10 to 40 degrees each get four vertices: outer bottom, outer top, inner
 * top and inner bottom. Each step is joined to the next by four quads, and both ends are capped.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Circle : MonoBehaviour
{
    private MeshFilter meshFilter;

    public float Radius = 6.0f;
    public float innerRadius = 3.0f;
    public float angleDegree = 360.0f;
    public int Segments = 60;

    /// <summary>
    /// Number of slices: with 8 the mesh has (8+1)*4 = 36 vertices and (8*8+4)*3 = 204 triangle
    /// indices, which is 24 per slice plus 12 for the two caps.
    /// </summary>
    private int pieces = 8;
    private int Arc = 30;
    private int StartArc = 10;

    private int outerRadius = 1;
    private int Height = 5;

    void Start()
    {
        this.meshFilter = GetComponent<MeshFilter>();
        this.CreateMesh(Radius, innerRadius, angleDegree, Segments);
    }

    void CreateMesh(float radius, float innerradius, float angledegree, int segments)
    {
        this.meshFilter.mesh = new Mesh();

        Mesh m = this.meshFilter.mesh;
        // Vertices are sized before triangles are assigned, because the mesh rejects triangle
        // indices beyond its vertex count.
        m.vertices = new Vector3[(pieces + 1) * 4];

        // Mesh.vertices returns a copy, so the copy is edited here and written back after the
        // loop.
        Vector3[] vertices = m.vertices;
        m.triangles = new int[(pieces * 8 + 4) * 3];

        float i = 0.0f;
        for (int idx = 0; idx <= pieces; ++idx)
        {
            // Integer arithmetic: idx 3 gives 3*30/8 = 11, plus 10 = 21 degrees; idx 8 gives 30 +
            // 10 = 40.
            i = idx * Arc / pieces + StartArc;
            vertices[idx * 4].x = outerRadius * Mathf.Sin(i * Mathf.PI / 180f);
            vertices[idx * 4].z = outerRadius * Mathf.Cos(i * Mathf.PI / 180f);
            // Height / 2 is integer division, so with Height 5 the bottom ring sits at y = -2 and
            // the top ring at y = 2.
            vertices[idx * 4].y = -Height / 2;

            vertices[idx * 4 + 1].x = outerRadius * Mathf.Sin(i * Mathf.PI / 180f);
            vertices[idx * 4 + 1].z = outerRadius * Mathf.Cos(i * Mathf.PI / 180f);
            vertices[idx * 4 + 1].y = Height / 2;

            vertices[idx * 4 + 2].x = innerRadius * Mathf.Sin(i * Mathf.PI / 180f);
            vertices[idx * 4 + 2].z = innerRadius * Mathf.Cos(i * Mathf.PI / 180f);
            vertices[idx * 4 + 2].y = Height / 2;

            vertices[idx * 4 + 3].x = innerRadius * Mathf.Sin(i * Mathf.PI / 180f);
            vertices[idx * 4 + 3].z = innerRadius * Mathf.Cos(i * Mathf.PI / 180f);
            vertices[idx * 4 + 3].y = -Height / 2;
        }
        m.vertices = vertices;
        int[] triangles = m.triangles;
        // Each slice joins step idx to step idx+1 with four quads of two triangles: outer face
        // (0-1), top (1-2), inner face (2-3) and bottom (3-0), each offset by 4*idx.
        for (int idx = 0; idx < pieces; ++idx)
        {
            //<0
            triangles[idx * 24] = idx * 4;
            triangles[idx * 24 + 1] = (idx + 1) * 4;
            triangles[idx * 24 + 2] = (idx + 1) * 4 + 1;

            triangles[idx * 24 + 3] = idx * 4;
            triangles[idx * 24 + 4] = (idx + 1) * 4 + 1;
            triangles[idx * 24 + 5] = idx * 4 + 1;

            //>1
            triangles[idx * 24 + 6] = idx * 4 + 1;
            triangles[idx * 24 + 7] = (idx + 1) * 4 + 1;
            triangles[idx * 24 + 8] = (idx + 1) * 4 + 2;

            triangles[idx * 24 + 9] = idx * 4 + 1;
            triangles[idx * 24 + 10] = (idx + 1) * 4 + 2;
            triangles[idx * 24 + 11] = idx * 4 + 2;

            //>2
            triangles[idx * 24 + 12] = idx * 4 + 2;
            triangles[idx * 24 + 13] = (idx + 1) * 4 + 2;
            triangles[idx * 24 + 14] = (idx + 1) * 4 + 3;

            triangles[idx * 24 + 15] = idx * 4 + 2;
            triangles[idx * 24 + 16] = (idx + 1) * 4 + 3;
            triangles[idx * 24 + 17] = idx * 4 + 3;

            //>3
            triangles[idx * 24 + 18] = idx * 4 + 3;
            triangles[idx * 24 + 19] = (idx + 1) * 4 + 3;
            triangles[idx * 24 + 20] = (idx + 1) * 4;

            triangles[idx * 24 + 21] = idx * 4 + 3;
            triangles[idx * 24 + 22] = (idx + 1) * 4;
            triangles[idx * 24 + 23] = idx * 4;
        }

        // The front cap closes the quad of step 0 with vertices 0,1,3 and 1,2,3; the back cap
        // below does the same for the last step, starting at 4*pieces.
        triangles[pieces * 24] = 0;
        triangles[pieces * 24 + 1] = 1;
        triangles[pieces * 24 + 2] = 3;

        triangles[pieces * 24 + 3] = 1;
        triangles[pieces * 24 + 4] = 2;
        triangles[pieces * 24 + 5] = 3;

        //Back
        triangles[pieces * 24 + 6] = (4 * pieces);
        triangles[pieces * 24 + 7] = (4 * pieces) + 2;
        triangles[pieces * 24 + 8] = (4 * pieces) + 1;

        triangles[pieces * 24 + 9] = (4 * pieces);
        triangles[pieces * 24 + 10] = (4 * pieces) + 3;
        triangles[pieces * 24 + 11] = (4 * pieces) + 2;

        m.triangles = triangles;
    }
}
