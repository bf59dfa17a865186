using UnityEngine;

/// <summary>
/// Carries out one kind of interaction for the player it sits on (pushing, carrying...).
/// PlayerActionController keeps one per interactable type and drives it: CanInteract, then
/// StartInteraction with the primary button's down, then the button's down, held and up events
/// for as long as isInteracting stays true. Subclasses override the steps and call the base
/// versions of CanInteract, StartInteraction and EndInteraction.
/// </summary>
public class InteractableObjectHandler : MonoBehaviour
{
	/// <summary>
	/// The handled interactable's Type.ToString(), i.e. its namespace-qualified class name (e.g.
	/// "PushableObject"). Subclasses of that type one level down are handled too.
	/// </summary>
	public string targetType;

	private PlayerEntity _playerEntity;

	/// <summary>
	/// The player this handler belongs to, found on this object or its parents.
	/// </summary>
	public PlayerEntity playerEntity
	{
		get
		{
			if (_playerEntity == null)
			{
				_playerEntity = GetComponentInParent<PlayerEntity>();
			}
			return _playerEntity;
		}
	}

	/// <summary>
	/// The object of the current or, once ended, the last interaction. It is kept after the end so
	/// subclasses can still release it in their EndInteraction.
	/// </summary>
	public InteractableObject target { get; private set; }

	public bool isInteracting { get; private set; }

	/// <summary>
	/// The object must exist, be active in the scene and accept this handler.
	/// </summary>
	public virtual bool CanInteract(InteractableObject target)
	{
		return target != null && target.gameObject.activeInHierarchy && target.CanInteract(this);
	}

	public virtual void StartInteraction(InteractableObject target)
	{
		this.target = target;
		isInteracting = true;
	}

	/// <summary>
	/// A subclass may decline to end yet (for instance mid-animation) by not calling the base
	/// version; isInteracting then stays true.
	/// </summary>
	public virtual void EndInteraction()
	{
		isInteracting = false;
	}

	/// <summary>
	/// Ends the interaction even if the handler would decline: EndInteraction runs first so the
	/// subclass can clean up, then the interaction is over regardless.
	/// </summary>
	public void ForceEndInteraction()
	{
		if (!isInteracting)
		{
			return;
		}

		EndInteraction();
		isInteracting = false;
	}

	/// <summary>
	/// By default the press goes to the object (GenericInterctableObject's subclasses act on it).
	/// </summary>
	public virtual void OnInteractionButtonDown()
	{
		target.OnInteractionButtonDown();
	}

	public virtual void OnInteractionButtonPressed()
	{
	}

	/// <summary>
	/// By default an interaction lasts while the button is held, so releasing it ends it.
	/// </summary>
	public virtual void OnInteractionButtonUp()
	{
		EndInteraction();
	}
}
