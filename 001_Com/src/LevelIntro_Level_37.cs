/// <summary>
/// LevelIntro level 37
/// </summary>
public class LevelIntro_Level_37 : LevelIntroEvent 
{
	/// <summary>
	/// Hides Comot's and Bakar's stats panels as soon as the event starts, before the intro dialog;
	/// the rest of the intro flow is unchanged.
	/// </summary>
	public override void OnEventStarted()
	{
		base.OnEventStarted();
		Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Comot), false);
		Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Bakar), false);
	}
}
