/*
 * Animates a mesh's vertex heights every frame as a sine wave plus Perlin noise. It works from the
 * vertex positions read on the first Update. Each vertex's y is replaced rather than offset, so
 * the original coordinates only set the wave phase and the noise input.
 */
using UnityEngine;

public class WaveEffect : MonoBehaviour {
	
	private Vector3[] baseHeight;
	
	public float scale = 10.0f;
	public float speed = 1.0f;
	public float noiseStrength = 4.0f;
	public float noiseWalk = 1.0f;
	
	void Start() {
		
	}
	
	void Update() {
		
		// MeshFilter.mesh gives this object its own mesh instance, so other users of the shared
		// mesh are unaffected.
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		// The vertices are captured only once, so each frame starts from the original shape and
		// changes do not build up.
		if(baseHeight == null) baseHeight = mesh.vertices;
		
		Vector3[] vertices = new Vector3[baseHeight.Length];
		
		for(int i=0; i<vertices.Length; i++) {
			
			Vector3 vertex = baseHeight[i];
			
			vertex.y = Mathf.Sin(Time.time*speed+baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
			
			vertex.y += Mathf.PerlinNoise(baseHeight[i].x+noiseWalk, baseHeight[i].y+Mathf.Sin(Time.time*0.1f)) * noiseStrength;
			
			vertices[i] = vertex;
		}
		
		mesh.vertices = vertices;
		// Normals are recalculated so lighting follows the moved vertices.
		mesh.RecalculateNormals();
	}
}
