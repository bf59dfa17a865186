/// <summary>
/// The set of buttons a MessageBox shows.
/// </summary>
public enum MessageBoxButtons {
	Ok,
	YesNo,
	Confirm
}
