using System;
using UnityEngine;


public class PlayerCostumeController : MonoBehaviour
{
	public PlayerModel defaultPlayerModel;
	public string initialSelectedModelName;

	public PlayerModel selectedPlayerModel { get; private set; }

	public event Action<PlayerModel> PlayerModelSetEvent;

	/// <summary>
	/// Skipped when SetPlayerModel already ran before Start.
	/// </summary>
	void Start()
	{
		// Use the default player model if we haven't set one yet
		if(selectedPlayerModel == null)
		{
			// Set initial player model when it is specified. Destory the default model if it is different than the initial
			if((!string.IsNullOrEmpty(initialSelectedModelName)) && (defaultPlayerModel == null || initialSelectedModelName != defaultPlayerModel.name))
			{
				SetPlayerModel(initialSelectedModelName);

				if(defaultPlayerModel != null)
				{
					// Destroyed after the new model is set, since SetPlayerModel only destroys the
					// selected model.
					Destroy(defaultPlayerModel.gameObject);
				}
			}
			else if (defaultPlayerModel != null)
			{
				selectedPlayerModel = defaultPlayerModel;
				OnPlayerModelSet();
			}               
		}
	}

	/// <summary>
	/// Same name does nothing; otherwise the current model is destroyed first, so a failed load
	/// leaves none selected.
	/// </summary>
	public void SetPlayerModel(string modelName)
	{
		// Don't do anything when the selected model is already set
		if(selectedPlayerModel != null && selectedPlayerModel.name == modelName)
		{
			return;
		}

		// Destroy the selected player model
		if(selectedPlayerModel != null)
		{                                                                            
			Destroy(selectedPlayerModel.gameObject);
			selectedPlayerModel = null;
		}

		// Load the player model
		var playerModelPrefab = PlayerInfoManager.LoadPlayerModelPrefab(modelName);
		if(playerModelPrefab == null)
		{
			Debug.LogError("Failed to load player model prefab: " + modelName);
			return;
		}

		var playerModelObj = GameObject.Instantiate(playerModelPrefab) as GameObject;
		// Drops the "(Clone)" suffix so later name comparisons match the requested modelName.
		playerModelObj.name = playerModelPrefab.name;

        playerModelObj.transform.SetParent(this.transform, false);
        // The prefab's world pose becomes the local offset under this transform.
        playerModelObj.transform.localPosition = playerModelPrefab.transform.position;
        playerModelObj.transform.localRotation = playerModelPrefab.transform.rotation;
		selectedPlayerModel = playerModelObj.GetComponent<PlayerModel>();

		OnPlayerModelSet();    
	}

	/// <summary>
	/// Rewires animator, main renderer and flasher to the new model, then notifies listeners.
	/// </summary>
	protected virtual void OnPlayerModelSet()
	{
		playerAnimatorController.animator = selectedPlayerModel.animator;
		playerEntity.mainRenderer = selectedPlayerModel.mainRenderer;

		// Setup renders for flashing objects
		RendererFlasher rendererFlasher = playerEntity.objectFlasher as RendererFlasher;
		if(rendererFlasher != null)
		{
			rendererFlasher.ClearRenderers();
			rendererFlasher.AddRenderer(playerEntity.mainRenderer);
		}

		if(PlayerModelSetEvent != null)
		{
			PlayerModelSetEvent(selectedPlayerModel);
		}
	}

	public PlayerEntity playerEntity;
	public PlayerAnimatorController playerAnimatorController;
}
