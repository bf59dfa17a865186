using UnityEngine;

public class ToggleButtonColorModifier : MonoBehaviour
{
    public ColliderToggleButton toggleButton;
    public Renderer targetRenderer;

    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    /// <summary>
    /// Removing before adding keeps a single subscription if OnEnable runs more than once. The first
    /// OnEnable runs before Start, so an unassigned toggleButton is looked up here.
    /// </summary>
    private void OnEnable()
    {
        if (toggleButton == null)
            toggleButton = GetComponent<ColliderToggleButton>();

        toggleButton.ButtonSelectedStateChangedEvent -= OnSelected;
        toggleButton.ButtonSelectedStateChangedEvent += OnSelected;
    }

    private void OnDisable()
    {
        toggleButton.ButtonSelectedStateChangedEvent -= OnSelected;
    }

    void Start()
    {
        if (targetRenderer == null)
            targetRenderer = GetComponent<Renderer>();

        if (toggleButton == null)
            toggleButton = GetComponent<ColliderToggleButton>();
    }

    private void OnSelected(ColliderToggleButton sender)
    {
        if (toggleButton.isSelected)
            ChangeColor(selectedColor);
        else
            ChangeColor(normalColor);
    }

    private void ChangeColor(Color color)
    {
        // Renderer.material gives a per-renderer material instance, so the colour change stays on
        // this renderer.
        targetRenderer.material.color = color;
    }
}
