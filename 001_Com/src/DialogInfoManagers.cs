/*
 * Describes a dialog as an array of speeches and loads dialog data, character icons and images by
 * name from fixed folders under Resources.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogInfo {
	public DialogSpeech[] content;
}

public static class DialogInfoManager {
	const string IconDirectoryInResources = "Dialog/Icons";

	const string DataDirectoryInResources = "Dialog/Data";

	const string ImageDirectoryInResources = "Dialog/Images";

	public static Sprite LoadIcon(string name)
	{
		string path = string.Format("{0}/{1}", IconDirectoryInResources, name);
		return Resources.Load<Sprite>(path);
	}

	public static Sprite LoadImage(string name)
	{
		string path = string.Format("{0}/{1}", ImageDirectoryInResources, name);
		return Resources.Load<Sprite>(path);
	}

	public static DialogInfo LoadDialogInfo(string name)
	{
		string path = string.Format("{0}/{1}", DataDirectoryInResources, name);
		// Data is read as XML through DataSerializer; the name Intro resolves to
		// Dialog/Data/Intro.
		return DataSerializer.DeserializeXmlInResources<DialogInfo>(path);
	}
}
