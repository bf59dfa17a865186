using UnityEngine;

/// <summary>
/// Arena mode: a run goes on round after round until the game is over. The score adds the cleared
/// rounds to the crons and kills, and the experience gained follows the cleared rounds.
/// </summary>
public class ArenaModeGameManager : GameManager
{
	public int roundScore = 1000;
	public int expPerClearedRound = 10;
	public int arenaRevivalCost = 100;

	/// <summary>
	/// Seconds from the start of the run to its end, set when the game is over (or won).
	/// </summary>
	public float levelCompletedTime { get; private set; }

	public override int currentRevivalCost
	{
		get { return arenaRevivalCost; }
	}

	public override void WinGame (bool showGameWinView = true)
	{
		if (gameState != GameState.Started) {
			return;
		}
		levelCompletedTime = levelPlayTime;
		base.WinGame (showGameWinView);
	}

	public override void GameOver ()
	{
		if (gameState != GameState.Started) {
			return;
		}
		levelCompletedTime = levelPlayTime;
		base.GameOver ();
	}

	/// <summary>
	/// The base score (crons, kills, revival and damage penalties; an arena has no level benchmark,
	/// so no time score) plus roundScore per cleared round.
	/// </summary>
	public override int CalculateScore ()
	{
		int clearedRound = ArenaLevelManager.instance.currentRoundIndex;
		return base.CalculateScore () + clearedRound * roundScore;
	}

	public int CalculateExpGained ()
	{
		return ArenaLevelManager.instance.currentRoundIndex * expPerClearedRound;
	}
}
