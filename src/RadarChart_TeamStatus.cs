/*
 * Builds a diamond-shaped mesh for a radar chart and sets it on the MeshFilter. u, r, d and l set
 * how far the top, right, bottom and left vertices reach, each capped at 1, e.g. u=0.5 puts the
 * top vertex at (0,0.5).
 */
using UnityEngine;

public class RadarChart_TeamStatus : MCView
{
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(float u, float r, float d, float l)
    {
        Mesh mesh = new Mesh();

        Vector3[] v = new Vector3[4];
        v[0] = new Vector3(0, Mathf.Min(u, 1));
        v[1] = new Vector3(Mathf.Min(r, 1), 0);
        v[2] = new Vector3(0, -Mathf.Min(d, 1));
        v[3] = new Vector3(-Mathf.Min(l, 1), 0);

        Vector2[] u2 = new Vector2[4];
        u2[0] = new Vector2(0.0f, 1.0f);
        u2[1] = new Vector2(0.0f, 1.0f);
        u2[2] = new Vector2(1.0f, 0.0f);
        u2[3] = new Vector2(0.0f, 0.0f);

        // Two triangles, (top,right,left) and (right,bottom,left), cover the diamond.
        int[] t = new int[6];
        t[0] = 0;
        t[1] = 1;
        t[2] = 3;
        t[3] = 1;
        t[4] = 2;
        t[5] = 3;

        mesh.vertices = v;
        mesh.triangles = t;
        mesh.uv = u2;
        gameObject.GetComponent<MeshFilter>().mesh = mesh;
    }
}
