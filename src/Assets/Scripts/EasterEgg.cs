/*
 * Sets Money.easterEgg so that MainMenu stops redirecting to this scene. It then jitters the
 * mesh's vertices randomly along their normals at most speed times per second, and spins the
 * object every frame.
 */
using UnityEngine;

public class EasterEgg : MonoBehaviour
{
    public float speed, randomness;
    float lastChange;

    void Start()
    {
        Money.easterEgg = true;
    }

    void Update()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        if((Time.time - lastChange) > (1 / speed))
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] += normals[i] * (Random.value - 0.5f) * randomness;
            }
            lastChange = Time.time;
        }
        mesh.vertices = vertices;
        transform.Rotate(1, 1, 1);
    }
}
