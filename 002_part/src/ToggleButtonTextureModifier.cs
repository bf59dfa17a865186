/*
 * Matches a renderer's main texture to a toggle button's selected state by polling it every frame
 * in Update. A null texture for a state leaves the current texture in place, and the reference
 * check skips reassigning a texture that is already set.
 */
using UnityEngine;

public class ToggleButtonTextureModifier : MonoBehaviour
{
    public ColliderToggleButton toggleButton;
    public Renderer targetRenderer;

    public Texture2D normalTexture;
    public Texture2D selectedTexture;

    void Start()
    {
        if (targetRenderer == null)
            targetRenderer = GetComponent<Renderer>();

        if (toggleButton == null)
            toggleButton = GetComponent<ColliderToggleButton>();
    }

    void Update()
    {
        if (toggleButton.isSelected)
            ChangeTexture(selectedTexture);
        else
            ChangeTexture(normalTexture);
    }

    private void ChangeTexture(Texture2D texture)
    {
        if (texture != null && targetRenderer.material.mainTexture != texture)
            targetRenderer.material.mainTexture = texture;
    }
}
