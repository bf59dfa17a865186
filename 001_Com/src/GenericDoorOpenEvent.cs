using System.Collections;
using UnityEngine;

/// <summary>
/// Generic door open event.
/// Triggers opening the target generic door for cases when the door needs additional triggering (i.e. power source need to be first placed) and
/// need to close after a limited duration
/// </summary>
public class GenericDoorOpenEvent : GameEventObject 
{
	public GenericDoor target;

	public float cameraFocusDuration = 1f;
	public float doorAnimationDuration = 1f;
	
	public float doorOpenDelayWithoutAnimation = 0.5f;
	public float doorOpenDurationWithoutAnimation = 0.5f;

	public override IEnumerator Play()
	{
		Singleton<GameManager>.instance.PauseGame();
		Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);

		// Saves the follow target to restore once the door is shown.
		Transform cameraTarget = Singleton<MainCameraController>.instance.target;
		Singleton<MainCameraController>.instance.SetTarget(null);

		yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(target.transform.position, cameraFocusDuration, true));

		if(target.animator != null)
		{
			// Door-open event is off while opening here and turned back on afterwards.
			target.playDoorOpenEvent = false;
			target.isOpened = true;

			// One frame after isOpened lets the animator start before it switches to unscaled
			// time, as the game is paused.
			yield return null;	// One frame delay
			target.animator.updateMode = AnimatorUpdateMode.UnscaledTime;

			yield return new WaitForSecondsRealtime(doorAnimationDuration);

			// Restores normal update so the door animates with game time again.
			target.animator.updateMode = AnimatorUpdateMode.Normal;
			target.playDoorOpenEvent = true;
		}
		else
		{
			target.playDoorOpenEvent = false;

			// No animator: a short real-time delay, then the door opens with its event on, then a
			// hold.
			yield return new WaitForSecondsRealtime(doorOpenDelayWithoutAnimation);

			target.isOpened = true;
			target.playDoorOpenEvent = true;
			yield return new WaitForSecondsRealtime(doorOpenDurationWithoutAnimation);
		}

		yield return StartCoroutine(Singleton<MainCameraController>.instance.Focus(cameraTarget.position, cameraFocusDuration, true));
		Singleton<MainCameraController>.instance.SetTarget(cameraTarget);

		Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
		Singleton<GameManager>.instance.ResumeGame();
	}
}
