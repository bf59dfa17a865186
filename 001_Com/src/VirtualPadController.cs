/*
 * A singleton that holds the on-screen controls. Start indexes the buttons by buttonName so that
 * GetButtonDown, GetButton and GetButtonUp can read their states by name. Enabling or disabling
 * this component turns the joystick and button interactivity on or off, and the Toggle methods
 * show or hide parts of the pad.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualPadController : Singleton<VirtualPadController> {
	public GameObject content;
	public VirtualJoystick movementJoystick;
	public VirtualButton[] buttons;
	public GadgetButton[] gadgetButtons;
	public PrimaryActionButton primaryActionButton;
	public GameObject gadgetMenuButton;
	public GameObject itemMenuButton;
	
	private Dictionary<string, VirtualButton> buttonLookup = new Dictionary<string, VirtualButton>();
	
	private void Start() {
		for(var i = 0; i < buttons.Length; i++) {
			// Assigning through the indexer means a later button with a duplicate name replaces
			// the earlier one.
			buttonLookup[buttons[i].buttonName] = buttons[i];
		}
	}
	
	private void OnEnable() {
		movementJoystick.enabled = true;
		for(var i = 0; i < buttons.Length; i++) {
			buttons[i].button.interactable = true;
		}
	}
	
	private void OnDisable() {
		movementJoystick.enabled = false;
		for(var i = 0; i < buttons.Length; i++) {
			buttons[i].button.interactable = false;
		}
	}
	
    /// <summary>
    /// True only during the frame the pointer went down, because VirtualButton turns Down into
    /// Pressed in LateUpdate.
    /// </summary>
    public bool GetButtonDown(string buttonName) {
        return CheckButtonState(buttonName, VirtualButton.State.Down);
    }

	/// <summary>
	/// Pressed begins the frame after Down, so this is false on the first frame of a press.
	/// </summary>
	public bool GetButton(string buttonName) {
        return CheckButtonState(buttonName, VirtualButton.State.Pressed);
    }

	public bool GetButtonUp(string buttonName) {
        return CheckButtonState(buttonName, VirtualButton.State.Up);
    }
    
    private bool CheckButtonState(string buttonName, VirtualButton.State state) {
    	VirtualButton button = null;
    	// An unknown name reads as not pressed instead of throwing.
    	if(buttonLookup.TryGetValue(buttonName, out button)) {
			return button.state == state;
    	}
    	
    	return false;
    }
	
	public void UpdatePrimaryActionButton() {
		primaryActionButton.UpdateImageIcon();
	}
	
	public void UpdateGadgetButtons() {
		for(var i = 0; i < gadgetButtons.Length; i++) {
			gadgetButtons[i].UpdateImageIcon();
		}
	}
	
	public void ToggleActive(bool active) {
		content.SetActive(active);
	}
	
	public void TogglePrimaryActionButton(bool active) {
		primaryActionButton.gameObject.SetActive(active);
	}
	
	public void ToggleGadgetButtons(bool active) {
		for(var i = 0; i < gadgetButtons.Length; i++) {
			gadgetButtons[i].gameObject.SetActive(active);
		}
	}
	
	public void ToggleGadgetMenuButton(bool active) {
		gadgetMenuButton.SetActive(active);
	}

	public void ToggleItemMenuButton(bool active) {
		itemMenuButton.SetActive(active);
	}
}
