using System.Collections;

/// <summary>
/// Game over event.
/// </summary>
public class GameOverEvent : GameEventObject 
{
	public override IEnumerator Play()
	{
		// Plays as a queued event so a timer can trigger it by name.
		Singleton<GameManager>.instance.GameOver();
		yield break;
	}
}
