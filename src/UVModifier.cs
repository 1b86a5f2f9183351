/*
 * At start, replaces this object's mesh UVs with a rectangle taken from the four public corner
 * values, mapping one texture region onto a four-vertex quad.
 */
using UnityEngine;

public class UVModifier : MonoBehaviour
{
    public float lowerLeftUVX = 0;
    public float lowerLeftUVY = 0;
    public float upperRightUVX = 1;
    public float upperRightUVY = 1;

	// Use this for initialization
	void Start ()
    {
        setUVs();
	}

    public void setUVs()
    {
        Mesh mesh = ((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh;

        // Exactly four UVs are written, so the mesh must have four vertices, since Unity requires
        // mesh.uv to match the vertex count.
        Vector2[] uvs = new Vector2[4];
        uvs[0] = new Vector2(lowerLeftUVX, lowerLeftUVY);
        uvs[1] = new Vector2(lowerLeftUVX, upperRightUVY);

        uvs[2] = new Vector2(upperRightUVX - 0.0001f, upperRightUVY);
        uvs[3] = new Vector2(upperRightUVX - 0.0001f, lowerLeftUVY);
        mesh.uv = uvs;
    }
	// Update is called once per frame
	void Update ()
    {
	}
}
