using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal message with one set of buttons. The chosen result goes to the callback, then the box
/// closes itself unless closeViewOnButtonSelected is off. The buttons' onClick call SelectOk,
/// SelectYes, SelectNo and SelectConfirm.
/// </summary>
public class MessageBox : UIViewSingleton<MessageBox> {
	public Text textMessage;
	public GameObject buttonsOk;
	public GameObject buttonsYesNo;
	public GameObject buttonsConfirm;

	public bool closeViewOnButtonSelected = true;

	public MessageBoxButtons buttons { get; private set; }

	private Action<MessageBoxResult> callback;

	public void Show(string message, MessageBoxButtons buttons, Action<MessageBoxResult> callback) {
		ChangeContentAndButtons(message, buttons, callback);
		Show();
	}

	/// <summary>
	/// Replaces the message, the buttons and the callback, also while the box is open.
	/// </summary>
	public void ChangeContentAndButtons(string message, MessageBoxButtons buttons, Action<MessageBoxResult> callback) {
		textMessage.text = message;
		this.buttons = buttons;
		this.callback = callback;

		buttonsOk.SetActive(buttons == MessageBoxButtons.Ok);
		buttonsYesNo.SetActive(buttons == MessageBoxButtons.YesNo);
		buttonsConfirm.SetActive(buttons == MessageBoxButtons.Confirm);
	}

	public void SelectOk() { Select(MessageBoxResult.Ok); }
	public void SelectYes() { Select(MessageBoxResult.Yes); }
	public void SelectNo() { Select(MessageBoxResult.No); }
	public void SelectConfirm() { Select(MessageBoxResult.Confirm); }

	private void Select(MessageBoxResult result) {
		// The callback may change the content and set a new callback, so it is not cleared after.
		if (callback != null) {
			callback(result);
		}

		if (closeViewOnButtonSelected) {
			Close();
		}
	}
}
