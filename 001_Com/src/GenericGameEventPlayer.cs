/// <summary>
/// Plays the generic game events by name through the scene's GameEventManager; an event whose
/// prefab is not in Resources/GameEvents plays nothing.
/// </summary>
public static class GenericGameEventPlayer
{
	/// <summary>
	/// Each level scene has its own intro event, named after the scene (LevelIntro_NavTut1...).
	/// </summary>
	const string PrefixLevelIntroEvent = "LevelIntro_";
	const string TutorialEventName = "TutorialEvent";
	const string DialogEventName = "DialogEvent";
	const string GadgetMenuTutorialEventName = "Tutorial_GadgetMenu";

	public static void PlayLevelIntroEvent(bool skipIntroDialog, string sceneName)
	{
		GameEventManager.instance.PlayEvent(PrefixLevelIntroEvent + sceneName, eventObject => {
			((LevelIntroEvent)eventObject).skipIntroDialog = skipIntroDialog;
		});
	}

	/// <summary>
	/// Shows the tutorial image Tutorials/{tutorialName} through the generic tutorial event.
	/// </summary>
	public static void PlayTutorialEvent(string tutorialName)
	{
		GameEventManager.instance.PlayEvent(TutorialEventName, eventObject => {
			((TutorialEvent)eventObject).tutorialName = tutorialName;
		});
	}

	/// <summary>
	/// Shows the dialog Dialog/Data/{dialogName} through the generic dialog event.
	/// </summary>
	public static void PlayDialogEvent(string dialogName)
	{
		GameEventManager.instance.PlayEvent(DialogEventName, eventObject => {
			((DialogEvent)eventObject).dialogInfoName = dialogName;
		});
	}

	/// <summary>
	/// The gadget menu tutorial has its own event, which shows the gadget buttons again after it.
	/// </summary>
	public static void PlayGadgetMenuTutorialEvent()
	{
		GameEventManager.instance.PlayEvent(GadgetMenuTutorialEventName);
	}
}
