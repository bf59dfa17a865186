/*
 * One dialog line: speaker icon name, spoken text and optional image name.
 */
using System;

[Serializable]
public class DialogSpeech {
	public string character;
	public string text;
	public string image;
}
