using System;
using UnityEngine;

/// <summary>
/// Base of the on/off switches that drive doors (floor switches, gate switches, terminals).
/// Subclasses set isOn from their own triggers; every change runs OnValueChanged and then raises
/// ValueChangedEvent with the new value.
/// </summary>
public class Switch : MonoBehaviour
{
	private bool _isOn;

	/// <summary>
	/// Setting the current value again does nothing. A Door may set it from its Start, before the
	/// subclass's own Start has run, so a switch created off is not touched by a door opened off.
	/// </summary>
	public bool isOn
	{
		get { return _isOn; }
		set
		{
			if (_isOn == value)
				return;

			_isOn = value;

			OnValueChanged();

			if (ValueChangedEvent != null)
				ValueChangedEvent(_isOn);
		}
	}

	/// <summary>
	/// The door this switch belongs to, bound by the door in its Start.
	/// </summary>
	public Door door { get; set; }

	public event Action<bool> ValueChangedEvent;

	/// <summary>
	/// Runs on each change of isOn, before ValueChangedEvent; subclasses update their look here.
	/// </summary>
	protected virtual void OnValueChanged()
	{
	}

	protected virtual void Update()
	{
	}
}
