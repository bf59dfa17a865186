/*
 * Swaps a renderer's main texture between normal, pressed and disabled images each frame according
 * to the ColliderButton. Missing references fall back to components on this object.
 */
using UnityEngine;

[RequireComponent(typeof(ColliderButton))]
public class ButtonTextureModifier : MonoBehaviour
{
	public ColliderButton button;
	public Renderer targetRenderer;
	public Texture2D normalTexture;
	public Texture2D holdDownTexture;
	public Texture2D disabledTexture;
	
	void Start()
	{
        if (targetRenderer == null)
        {
            targetRenderer = GetComponent<Renderer>();
        }
        if (button == null)
        {
            button = GetComponent<ColliderButton>();
        }
	}
	
	void Update()
	{
		// Checked first, so a disabled button shows the disabled texture whatever its state.
		if (!button.enabled)
		{
			ChangeTexture(disabledTexture);
		}
        else if (button.buttonState == ButtonState.Down || button.buttonState == ButtonState.HeldDown)
        {
            ChangeTexture(holdDownTexture);
        }
        else
        {
            ChangeTexture(normalTexture);
        }
	}
	
	private void ChangeTexture(Texture2D texture)
	{
		// A null texture leaves the current one in place, and the comparison skips assigning the
		// same texture again.
		if (texture != null && targetRenderer.material.mainTexture != texture)
		{
			targetRenderer.material.mainTexture = texture;
		}
	}
}
