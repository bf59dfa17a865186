using System.Collections;

/// <summary>
/// Game win event.
/// </summary>
public class GameWinEvent : GameEventObject 
{	
	public override IEnumerator Play()
	{
		// Plays as a queued event so a timer can trigger it by name.
		Singleton<GameManager>.instance.WinGame(true);
		yield break;
	}
}
