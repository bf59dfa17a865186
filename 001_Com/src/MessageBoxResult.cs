/// <summary>
/// The button chosen in a MessageBox; None until one is chosen.
/// </summary>
public enum MessageBoxResult {
	None,
	Ok,
	Yes,
	No,
	Confirm
}
