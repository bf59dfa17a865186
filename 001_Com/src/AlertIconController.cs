using UnityEngine;

/// <summary>
/// The alert mark over an enemy, shown when it notices a target (GenericEnemy.ToggleAlertIcon).
/// Nothing asks to hide it again, so a shown mark hides itself after displayDuration; zero or less
/// keeps it until ToggleActive(false). It starts hidden.
/// </summary>
public class AlertIconController : MonoBehaviour
{
	/// <summary>
	/// The mark's object; this object itself when unset.
	/// </summary>
	public GameObject content;
	public float displayDuration = 1f;

	private bool isActive;
	private float hideTime;

	/// <summary>
	/// Applies the last requested state in Start rather than Awake, so content is read after the
	/// scene has set it.
	/// </summary>
	private void Start()
	{
		ApplyActive();
	}

	private void Update()
	{
		// Scaled time, so the mark stays up while the game is paused.
		if (isActive && displayDuration > 0f && Time.time >= hideTime)
		{
			ToggleActive(false);
		}
	}

	public void ToggleActive(bool active)
	{
		isActive = active;
		hideTime = Time.time + displayDuration;
		ApplyActive();
	}

	private void ApplyActive()
	{
		// When the mark is this object itself, hiding it also stops this Update until it is shown
		// again, which is all the Update is for.
		GameObject target = content != null ? content : gameObject;
		target.SetActive(isActive);
	}
}
