/*
 * Tints every vertex of a mesh with one colour by writing its vertex colour array, either on
 * SetColor or every frame while alwaysUpdating is set.
 */
using UnityEngine;

public class MeshColorModifier : MonoBehaviour {
	public MeshFilter meshFilter;
	public Color color = Color.white;
	public bool alwaysUpdating = false;
	
	private Color[] colors;
	
	void Awake () {
		if (meshFilter == null) {
			meshFilter = GetComponent<MeshFilter>();
		}
		// The buffer is sized once here, so the vertex count is taken as fixed after Awake.
		colors = new Color[meshFilter.mesh.vertices.Length];
	}
	
	void Update () {
		if (alwaysUpdating) {
			UpdateMeshColors();
		}
	}
	
	void UpdateMeshColors () {
		for (int i = 0; i < colors.Length; i++) {
			colors[i] = color;
		}
		meshFilter.mesh.colors = colors;		
	}
	
	public void SetColor (Color color) {
		this.color = color;
		UpdateMeshColors();
	}
}
