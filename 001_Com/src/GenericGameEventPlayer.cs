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

	public static void PlayLevelIntroEvent(bool skipIntroDialog, string sceneName)
	{
		GameEventManager.instance.PlayEvent(PrefixLevelIntroEvent + sceneName, eventObject => {
			((LevelIntroEvent)eventObject).skipIntroDialog = skipIntroDialog;
		});
	}
}
