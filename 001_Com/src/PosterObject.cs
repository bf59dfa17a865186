/*
 * A surface whose material texture can be replaced; if no renderer is assigned, Start falls back
 * to the one on this object.
 */
using UnityEngine;

public class PosterObject : MonoBehaviour {
	public Renderer contentRenderer;

	private void Start() {
		if(contentRenderer == null) {
			contentRenderer = GetComponent<Renderer>();
		}
	}

	public void SetContent(Texture2D texture) {
		contentRenderer.material.mainTexture = texture;
	}
}
