using System;
using UnityEngine;

/// <summary>
/// The player's input, read in the manner of Input.GetButton: the virtual pad's buttons and
/// joystick (when the scene has an enabled pad) and the keyboard keys bound here are merged, so a
/// button counts as down, held or up when either source is. Button names are the GameInputButton
/// constants, which are also the virtual buttons' buttonName.
/// </summary>
public class GameInput : Singleton<GameInput>
{
	/// <summary>
	/// A keyboard key that acts as the named button.
	/// </summary>
	[Serializable]
	public class KeyBinding
	{
		public string buttonName;
		public KeyCode key;

		public KeyBinding(string buttonName, KeyCode key)
		{
			this.buttonName = buttonName;
			this.key = key;
		}
	}

	public bool useVirtualPad = true;
	public bool useKeyboard = true;

	/// <summary>
	/// Action1 is the primary action (interaction or weapon); Action2 to Action4 are the gadget
	/// slots 0 to 2. Several bindings may name the same button.
	/// </summary>
	public KeyBinding[] keyBindings = new KeyBinding[]
	{
		new KeyBinding(GameInputButton.Action1, KeyCode.Space),
		new KeyBinding(GameInputButton.Action2, KeyCode.Alpha1),
		new KeyBinding(GameInputButton.Action3, KeyCode.Alpha2),
		new KeyBinding(GameInputButton.Action4, KeyCode.Alpha3),
	};

	public KeyCode[] upKeys = new KeyCode[] { KeyCode.W, KeyCode.UpArrow };
	public KeyCode[] downKeys = new KeyCode[] { KeyCode.S, KeyCode.DownArrow };
	public KeyCode[] leftKeys = new KeyCode[] { KeyCode.A, KeyCode.LeftArrow };
	public KeyCode[] rightKeys = new KeyCode[] { KeyCode.D, KeyCode.RightArrow };

	/// <summary>
	/// True during the frame the button went down on the pad or on one of its keys.
	/// </summary>
	public bool GetButtonDown(string buttonName)
	{
		VirtualPadController virtualPad = GetVirtualPad();
		if (virtualPad != null && virtualPad.GetButtonDown(buttonName))
		{
			return true;
		}
		return IsAnyBoundKey(buttonName, Input.GetKeyDown);
	}

	/// <summary>
	/// True while the button is held on the pad or on one of its keys. Like the pad's own query,
	/// it is false during the frame the button went down.
	/// </summary>
	public bool GetButton(string buttonName)
	{
		VirtualPadController virtualPad = GetVirtualPad();
		if (virtualPad != null && virtualPad.GetButton(buttonName))
		{
			return true;
		}
		return IsAnyBoundKey(buttonName, IsKeyHeld);
	}

	/// <summary>
	/// True during the frame the button was released on the pad or on one of its keys.
	/// </summary>
	public bool GetButtonUp(string buttonName)
	{
		VirtualPadController virtualPad = GetVirtualPad();
		if (virtualPad != null && virtualPad.GetButtonUp(buttonName))
		{
			return true;
		}
		return IsAnyBoundKey(buttonName, Input.GetKeyUp);
	}

	/// <summary>
	/// The movement direction, unsmoothed: x is right, y is forward, each in -1..1. It is the
	/// joystick's axis plus the direction keys (a key gives a full 1), clamped per component, so
	/// opposite keys cancel out.
	/// </summary>
	public Vector2 GetMovementInputAxisRaw()
	{
		Vector2 axis = Vector2.zero;

		VirtualPadController virtualPad = GetVirtualPad();
		if (virtualPad != null && virtualPad.movementJoystick != null)
		{
			axis = virtualPad.movementJoystick.axis;
		}

		if (useKeyboard)
		{
			axis.x += GetKeyAxis(rightKeys) - GetKeyAxis(leftKeys);
			axis.y += GetKeyAxis(upKeys) - GetKeyAxis(downKeys);
		}

		axis.x = Mathf.Clamp(axis.x, -1f, 1f);
		axis.y = Mathf.Clamp(axis.y, -1f, 1f);
		return axis;
	}

	/// <summary>
	/// The scene's pad, or null when there is none (no touch controls) or it is disabled, since a
	/// disabled pad makes its buttons non-interactable and its joystick idle.
	/// </summary>
	private VirtualPadController GetVirtualPad()
	{
		if (!useVirtualPad)
		{
			return null;
		}

		VirtualPadController virtualPad = Singleton<VirtualPadController>.instance;
		if (virtualPad == null || !virtualPad.isActiveAndEnabled)
		{
			return null;
		}
		return virtualPad;
	}

	private bool IsAnyBoundKey(string buttonName, Func<KeyCode, bool> keyCheck)
	{
		if (!useKeyboard || keyBindings == null)
		{
			return false;
		}

		for (int i = 0; i < keyBindings.Length; i++)
		{
			if (keyBindings[i] != null && keyBindings[i].buttonName == buttonName && keyCheck(keyBindings[i].key))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Held but not pressed this frame, matching the pad's Pressed state, which follows Down.
	/// </summary>
	private static bool IsKeyHeld(KeyCode key)
	{
		return Input.GetKey(key) && !Input.GetKeyDown(key);
	}

	private static float GetKeyAxis(KeyCode[] keys)
	{
		if (keys == null)
		{
			return 0f;
		}

		for (int i = 0; i < keys.Length; i++)
		{
			if (Input.GetKey(keys[i]))
			{
				return 1f;
			}
		}
		return 0f;
	}
}
