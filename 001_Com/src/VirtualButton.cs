/*
 * Pointer events set Down or Up. LateUpdate then moves Down to Pressed and Up to Normal, so code
 * running in Update sees each of Down and Up for one frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VirtualButton : MonoBehaviour {
	public enum State {
		Normal,
		Down,
		Pressed,
		Up,
	}

	public string buttonName;
	public Button button;
	public State state;
	
	/// <summary>
	/// LateUpdate runs after every Update in the frame, so readers see the edge state before it
	/// advances.
	/// </summary>
	private void LateUpdate() {
		if(state == State.Down) {
			ChangeState(State.Pressed);
		}
		else if(state == State.Up) {
			state = State.Normal;
		}
	}
	
	private void ChangeState(State state) {
		this.state = state;
	}
	
	public void OnPointerDown() {
		ChangeState(State.Down);
	}
	
	public void OnPointerUp() {
		ChangeState(State.Up);
	}
}
