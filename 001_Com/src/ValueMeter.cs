using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A meter of maxValue ValueMeterSlot children made from slotPrefab under slotContainer; the first
/// value slots are filled. The slots are rebuilt when maxValue changes.
/// </summary>
public class ValueMeter : MonoBehaviour {
	public ValueMeterSlot slotPrefab;
	public Transform slotContainer;

	private readonly List<ValueMeterSlot> slots = new List<ValueMeterSlot>();
	private int _value;
	private int _maxValue;

	public int maxValue {
		get { return _maxValue; }
		set {
			_maxValue = Mathf.Max(0, value);
			foreach (var slot in slots) {
				Destroy(slot.gameObject);
			}
			slots.Clear();
			if (slotPrefab != null) {
				for (int i = 0; i < _maxValue; i++) {
					var slot = Instantiate(slotPrefab);
					slot.transform.SetParent(slotContainer != null ? slotContainer : transform, false);
					slots.Add(slot);
				}
			}
			this.value = _value;
		}
	}

	/// <summary>
	/// Clamped to 0..maxValue.
	/// </summary>
	public int value {
		get { return _value; }
		set {
			_value = Mathf.Clamp(value, 0, _maxValue);
			for (int i = 0; i < slots.Count; i++) {
				slots[i].filled = i < _value;
			}
		}
	}
}
