/*
 * Forwards animation events from a model object to the PlayerAnimatorController on the same object
 * or on its parent.
 */
using UnityEngine;

public class PlayerAnimationEventRelay : MonoBehaviour
{
	private PlayerAnimatorController _playerAnimatorController;

	public PlayerAnimatorController playerAnimatorController 
	{
		get 
		{ 
			// The lookup runs on first access and the result is cached. If no controller is found,
			// the search runs again on the next access.
			if(_playerAnimatorController == null)
			{
				_playerAnimatorController = transform.GetComponent<PlayerAnimatorController>();
				if(_playerAnimatorController == null)
				{
					_playerAnimatorController = transform.parent.GetComponent<PlayerAnimatorController>();
				}
			}
			return _playerAnimatorController; 
		}
	}

	public void RaiseThrowOutAnimationEvent()
	{
		if(playerAnimatorController != null)
		{
			playerAnimatorController.RaiseThrowOutAnimationEvent();
		}
	}
}
