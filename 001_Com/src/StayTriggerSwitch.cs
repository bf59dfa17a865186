using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A switch turned on by staying on it, like a terminal being hacked: progress fills from 0 to 1
/// over stayDuration while a player stands in switchTrigger, holds while none does, and turns the
/// switch on when full. Setting progress back to 0 starts it over: the switch goes off, and any
/// dialog shown meanwhile is closed and a paused game resumes.
/// </summary>
public class StayTriggerSwitch : Switch
{
	public CollisionMessageRelay switchTrigger;
	public float stayDuration = 3f;

	private List<PlayerEntity> triggerEntities = new List<PlayerEntity>();
	private float _progress;

	public float progress
	{
		get { return _progress; }
		set
		{
			bool wasStarted = _progress > 0f;
			_progress = Mathf.Clamp01(value);

			if (_progress >= 1f)
			{
				isOn = true;
			}
			else if (_progress <= 0f)
			{
				isOn = false;
				if (wasStarted)
				{
					OnProgressReset();
				}
			}
		}
	}

	private void Start()
	{
		switchTrigger.TriggerEnterEvent += OnSwitchTriggerEnter;
		switchTrigger.TriggerExitEvent += OnSwitchTriggerExit;
	}

	protected override void Update()
	{
		base.Update();

		// Players destroyed or deactivated while on the switch no longer count.
		triggerEntities.RemoveAll(entity => entity == null || !entity.gameObject.activeInHierarchy);

		if (triggerEntities.Count > 0 && progress < 1f)
		{
			progress += Time.deltaTime / stayDuration;
		}
	}

	private void OnSwitchTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
	{
		PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
		if (playerEntity != null && !triggerEntities.Contains(playerEntity))
		{
			triggerEntities.Add(playerEntity);
		}
	}

	private void OnSwitchTriggerExit(CollisionMessageRelay sender, Collider otherCollider)
	{
		PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
		if (playerEntity != null)
		{
			triggerEntities.Remove(playerEntity);
		}
	}

	private void OnProgressReset()
	{
		DialogPanelController dialogPanelController = Singleton<GameUIManager>.instance != null ? Singleton<GameUIManager>.instance.dialogPanelController : null;
		if (dialogPanelController != null && dialogPanelController.viewState != ViewController.ViewState.Closed)
		{
			dialogPanelController.Close();
		}

		if (Singleton<GameManager>.instance != null && Singleton<GameManager>.instance.isPaused)
		{
			Singleton<GameManager>.instance.ResumeGame();
		}
	}
}
