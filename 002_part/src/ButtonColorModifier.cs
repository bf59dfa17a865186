/*
 * Eases a renderer's material color toward the pressed or normal color every frame, based on the
 * ColliderButton state. Fields left unset fall back to components on this object.
 */
using UnityEngine;

public class ButtonColorModifier : MonoBehaviour
{
	public ColliderButton button;
	public Renderer targetRenderer;
	public Color normalColor = Color.white;
	public Color holdDownColor = Color.white;
	public float colorUpdateTime = 10f;
	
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
        if (button.buttonState == ButtonState.Down || button.buttonState == ButtonState.HeldDown)
        {
            ChangeColor(holdDownColor);
        }
        else
        {
            ChangeColor(normalColor);
        }
	}
	
	private void ChangeColor(Color targetColor)
	{
		// The factor is colorUpdateTime * deltaTime, so 10 at 0.02 s closes 20% of the remaining
		// gap per frame, an easing rather than a fixed-length fade.
		targetRenderer.material.color = Color.Lerp(targetRenderer.material.color, targetColor, colorUpdateTime * Time.deltaTime);
	}
}
