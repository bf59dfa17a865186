using UnityEngine;

/// <summary>
/// The icon shown over the player while an interactable object is in reach. It starts hidden, as
/// PlayerActionController assumes.
/// </summary>
public class InteractionIconController : MonoBehaviour
{
	/// <summary>
	/// The icon's object; this object itself when unset.
	/// </summary>
	public GameObject content;

	private bool isActive;

	/// <summary>
	/// Applies the last requested state, hidden unless ToggleActive(true) came first. Done in Start
	/// rather than Awake so content is read after the scene has set it.
	/// </summary>
	private void Start()
	{
		ApplyActive();
	}

	public void ToggleActive(bool active)
	{
		isActive = active;
		ApplyActive();
	}

	private void ApplyActive()
	{
		GameObject target = content != null ? content : gameObject;
		target.SetActive(isActive);
	}
}
