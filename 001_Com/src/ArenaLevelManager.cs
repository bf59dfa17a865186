using UnityEngine;

/// <summary>
/// Runs the rounds of the arena scene: when the game starts, round 1 is announced and its wave
/// brought in; each cleared wave starts the next round. The round waves are kept inactive, their
/// enemies under them, and each round brings in a fresh copy of one, in turn, so the rounds go on
/// until the game is over, and currentRoundIndex is then the number of rounds cleared.
/// </summary>
public class ArenaLevelManager : Singleton<ArenaLevelManager>
{
	public EnemyWave[] roundWaves;
	public ArenaRoundIntroPanelController roundIntroPanelController;

	/// <summary>
	/// Zero-based; shown as currentRoundIndex + 1.
	/// </summary>
	public int currentRoundIndex { get; private set; }

	bool isStarted;
	EnemyWave currentWave;

	void Start()
	{
		GameManager.instance.GameStartedEvent += OnGameStarted;
	}

	void OnGameStarted()
	{
		// A revival starts the game again; the round under way carries on.
		if (isStarted)
			return;

		isStarted = true;
		StartRound(0);
	}

	void StartRound(int roundIndex)
	{
		currentRoundIndex = roundIndex;

		if (roundIntroPanelController != null)
			roundIntroPanelController.Show();

		// A copy, as the enemies of a cleared wave are gone.
		currentWave = Instantiate(GetRoundWave(roundIndex), transform);
		currentWave.WaveClearedEvent += OnWaveCleared;
		currentWave.gameObject.SetActive(true);
		currentWave.Activate();
	}

	void OnWaveCleared()
	{
		if (GameManager.instance.gameState != GameState.Started)
			return;

		Destroy(currentWave.gameObject);
		StartRound(currentRoundIndex + 1);
	}

	EnemyWave GetRoundWave(int roundIndex)
	{
		return roundWaves[roundIndex % roundWaves.Length];
	}
}
