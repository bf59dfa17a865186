/*
 * Runs the level's closing escape as four parts in sequence: Bakar hacks a terminal, Ali runs
 * alone to a checkpoint, Ali goes back to carry Comot through the rush corridor, then Bakar, now
 * the controlled character, heads for the destination against a countdown. Play walks the parts in
 * enum order, and each if-block ends by advancing state so the next block runs in the same pass.
 * Trigger and animation handlers only set flags that Play polls each frame. A continue after game
 * over moves the characters back for the current part and replaces this event with a clone
 * carrying the same state, so only that part replays.
 */
using System.Collections;
using UnityEngine;
using ViewState = ViewController.ViewState;

/// <summary>
/// Final escape event
/// Includes
/// 	- Crashing doors event
/// </summary>
public class FinalEscapeEvent : GameEventObject 
{
	// Dialog names
	const string DialogBakarHacking = "Dialog_FinalEscape_BakarHacking";
	const string DialogEscapeWithComot = "Dialog_FinalEscape_EscapeWithComot";
	const string DialogBakarCatchUp = "Dialog_FinalEscape_BakarCatchUp";

	/// <summary>
	/// Play runs the parts in this declaration order, and a restarted clone resumes at whichever
	/// value it is given.
	/// </summary>
	public enum State
	{
		BakarHacking,
		AliEscape,
		AliAndComotEscape,
		BakarCatupUp,
	}

	public EndingEvent endingEvent;
	/// <summary>
	/// Seconds set on the countdown when the Ali-alone part begins; escapeTime_AliAndComot and
	/// escapeTime_Bakar are used only if no timer exists yet when their parts begin.
	/// </summary>
	public float escapeTimeTotal = 30f;
	public float escapeTime_AliAndComot = 10f;
	public float escapeTime_Bakar = 10f;
	public StayTriggerSwitch hackTerminal;	// this is the terminal Bakar is hacking
	public Transform escapeStartPointPart1_Ali;
	public Transform escapeStartPointPart2_Ali;
	public Transform escapeStartPointPart2_Comot;
	public CollisionMessageRelay escapePart2CheckPoint;
	public Transform rushCorridor;
	public CollisionMessageRelay bakarCatchUpCheckpoint;
	public Transform bakarCatchUpSpawnPoint;
	public Transform aliWaitingPoint;
	public CollisionMessageRelay destinationCheckpoint;
	public Door rushCorridorEntrance;
	public Door blockDoor;
	public BackgroundMusicController backgroundMusicController;
	public AudioClip escapeMusic;

	/// <summary>
	/// OnGameReContinued assigns this on the clone before queueing it, so the clone's
	/// OnEventStarted and Play begin at the same part.
	/// </summary>
	public State state;

	/// <summary>
	/// Filled from rushCorridor's children in OnEventStarted; Play opens index 0, the first Door in
	/// hierarchy order, once Comot is picked up.
	/// </summary>
	Door[] rushCorridorDoors;
	/// <summary>
	/// These flags are set by the trigger and animation handlers, polled each frame by Play and
	/// cleared by ResetEvent.
	/// </summary>
	bool reachedEscapePart2CheckPoint = false;
	bool pickedUpComot = false;
	bool reachedBakarCatchUpCheckpoint = false;

	PlayerEntity playerAli;
	PlayerEntity playerComot;
	PlayerEntity playerBakar;
	/// <summary>
	/// Created on the first StartCountdownTimer call and reused by later parts of this instance.
	/// </summary>
	LevelCountdownTimerController timer;

	public override void OnEventStarted()
	{
		base.OnEventStarted();
		// The corridor doors and the three characters are looked up before anything else because
		// every handler and Play use them; Ali also loses drop and throw for the whole event.
		rushCorridorDoors = rushCorridor.GetComponentsInChildren<Door>();
		playerAli = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Ali);
		playerComot = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Comot);
		playerBakar = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Bakar);
		playerAli.playerActionController.GetInteractionHandler<GrabbableObjectHandler>().canDropOrThrow = false;

		// Turn off rush corridor door if Comot not escape yet
		if(state == State.BakarHacking || state == State.AliEscape || state == State.AliAndComotEscape)
		{
			// In BakarCatupUp the doors are left as they are, since Ali has already passed the
			// corridor by then.
			for(int i = 0; i < rushCorridorDoors.Length; i++)
				rushCorridorDoors[i].isOpened = false;
		}
		// The entrance is forced open and blockDoor shut on every start, including a restarted
		// clone.
		rushCorridorEntrance.isOpened = true;
		blockDoor.isOpened = false;

		// Each handler added here is removed in OnGameReContinued before the event clones itself,
		// so the clone does not stack duplicates, and in StartEnding before the event is destroyed.
		Singleton<GameManager>.instance.GameReContinuedEvent += OnGameReContinued;
		playerAli.playerAnimatorController.PickUpAnimationCompletedEvent += OnAliPickedUpComot;

		escapePart2CheckPoint.TriggerEnterEvent += OnTriggerEnterEscapePart2CheckPoint;
		bakarCatchUpCheckpoint.TriggerEnterEvent += OnTriggerEnterBakarCatchUpCheckpoint;
		destinationCheckpoint.TriggerEnterEvent += OnTriggerEnterDestination;
	}

	void OnGameReContinued()
	{
		// No branch below handles BakarHacking, so a continue during hacking only resets the
		// terminal progress and restarts the part with the characters where they stand.
		Singleton<GameManager>.instance.GameReContinuedEvent -= OnGameReContinued;
		playerAli.playerAnimatorController.PickUpAnimationCompletedEvent -= OnAliPickedUpComot;
		escapePart2CheckPoint.TriggerEnterEvent -= OnTriggerEnterEscapePart2CheckPoint;
		bakarCatchUpCheckpoint.TriggerEnterEvent -= OnTriggerEnterBakarCatchUpCheckpoint;
		destinationCheckpoint.TriggerEnterEvent -= OnTriggerEnterDestination;

		// Move the characters back to the location of the current state(event part)
		if(state == State.AliEscape)
		{
			playerAli.transform.position = escapeStartPointPart1_Ali.position;
			playerAli.transform.rotation = escapeStartPointPart1_Ali.rotation;
			playerAli.ResetStats();
		}
		else if(state == State.AliAndComotEscape)
		{
			// Ending the grab first releases Comot from Ali before both are moved to their
			// separate part-two start points.
			playerAli.playerActionController.GetInteractionHandler<GrabbableObjectHandler>().ForceEndInteraction();
			playerAli.transform.position = escapeStartPointPart2_Ali.position;
			playerAli.transform.rotation = escapeStartPointPart2_Ali.rotation;
			playerAli.ResetStats();
			playerComot.transform.position = escapeStartPointPart2_Comot.position;
			playerComot.transform.rotation = escapeStartPointPart2_Comot.rotation;
			playerComot.ResetStats();
		}
		else if(state == State.BakarCatupUp)
		{
			// Only Bakar moves here; Play puts Ali at aliWaitingPoint again when it reaches this
			// part.
			playerBakar.transform.position = bakarCatchUpSpawnPoint.position;
			playerBakar.transform.rotation = bakarCatchUpSpawnPoint.rotation;
			playerBakar.ResetStats();
		}


		// Restart the current game event part
		ResetEvent();
		// The copy is taken before StopCurrentEvent, which destroys this event's game object;
		// state is set before PlayEvent so the clone's OnEventStarted sees the right part when
		// deciding on the corridor doors.
		FinalEscapeEvent newEvent = Instantiate(gameObject).GetComponent<FinalEscapeEvent>();
		newEvent.state = state;
		Singleton<GameEventManager>.instance.StopCurrentEvent();
		Singleton<GameEventManager>.instance.PlayEvent(newEvent);
	}

	void ResetEvent()
	{
		// This causes the terminal to close all dialogs and resume game when progress reaches 0
		hackTerminal.progress = 0;
		reachedEscapePart2CheckPoint = false;
		pickedUpComot = false;
		reachedBakarCatchUpCheckpoint = false;
		// Undoes the limits Play sets after Comot is picked up, so a restarted part gives Ali his
		// primary action and gadgets again.
		playerAli.playerActionController.enablePrimaryAction = true;
		playerAli.playerActionController.EnableAllGadgetsFunctionality();
	}

	public override IEnumerator Play()
	{
		// No part begins until the game manager reports Started.
		while(Singleton<GameManager>.instance.gameState != GameState.Started)
			yield return null;

		// Bakar hacking the computer to open the doors
		if(state == State.BakarHacking)
		{
			// Any progress of 0.01 or more counts as Bakar having started hacking; at 0 the loop
			// keeps waiting.
			while(hackTerminal.progress < 0.01f)
				yield return null;

			// Make Bakar and Comot temporary invincible
			playerBakar.destroyable = false;
			playerComot.destroyable = false;

			// Cannot input controls
			Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);
			Singleton<VirtualPadController>.instance.ToggleActive(false);
			TogglePlayerControllability(playerBakar, false);

			Singleton<GameUIManager>.instance.dialogPanelController.Show(DialogBakarHacking);
			// The wait is skipped when the panel is already Closed after Show, so Play never
			// blocks on a dialog that is not open.
			if(Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Closed)
				yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());

			Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
			Singleton<VirtualPadController>.instance.ToggleActive(true);
			TogglePlayerControllability(playerBakar, true);

			// Advancing state here lets the next if-block run in the same pass without a yield.
			state = State.AliEscape;
		}


		// Ali escape in first part
		if(state == State.AliEscape)
		{
			backgroundMusicController.musicClip = escapeMusic;
			AudioManager.CrossFadeMusic(escapeMusic, 1f);

			// With the default 30, this creates the timer with a 30-second duration; when its
			// CountdownFinishedEvent fires, OnTimerCountdownFinished calls GameOver.
			StartCountdownTimer(escapeTimeTotal);
			Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(playerBakar, false);
			Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(playerComot, false);

			playerAli.transform.position = escapeStartPointPart1_Ali.position;
			playerAli.transform.rotation = escapeStartPointPart1_Ali.rotation;
			playerAli.ResetStats();

			// Comot is placed at the part-two start point now, so he is already there when Ali
			// reaches the checkpoint.
			playerComot.transform.position = escapeStartPointPart2_Comot.position;
			playerComot.transform.rotation = escapeStartPointPart2_Comot.rotation;
			playerComot.ResetStats();

			Singleton<PlayerCharactersManager>.instance.SwitchPlayer(playerAli);

			// Wait until Ali reach the checkpoint
			while(!reachedEscapePart2CheckPoint)
				yield return null;

			state = State.AliAndComotEscape;
		}


		// Ali go back to help Comot
		if(state == State.AliAndComotEscape)
		{
			// Ali stop and go back
			Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);
			Singleton<VirtualPadController>.instance.ToggleActive(false);
			TogglePlayerControllability(playerAli, false);
			// The HUD countdown is paused for the dialog and started again after it closes.
			Singleton<GameUIManager>.instance.countdownTimer.PauseCountdown();
			Singleton<GameUIManager>.instance.dialogPanelController.Show(DialogEscapeWithComot);
			if(Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Closed)
				yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());

			Singleton<VirtualPadController>.instance.ToggleActive(true);
			Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
			TogglePlayerControllability(playerAli, true);
			Singleton<GameUIManager>.instance.countdownTimer.StartCountdown();
			// A fresh escapeTime_AliAndComot duration (10 seconds by default) is set only when no
			// earlier part of this instance created a timer; otherwise the existing timer is left
			// as it is.
			if(timer == null)
				StartCountdownTimer(escapeTime_AliAndComot);

			// Wait until Ali picked up Comot
			while(!pickedUpComot)
				yield return null;

			// From now on Ali only able to carry Comot and cannot interact with any objects anymore
			playerAli.playerActionController.enablePrimaryAction = false;
			playerAli.playerActionController.ToggleGadgetFunctionality(GadgetId.IRIS, false);
			playerAli.playerActionController.ToggleGadgetFunctionality(GadgetId.BounceBall, false);
			playerAli.playerActionController.ToggleGadgetFunctionality(GadgetId.YoyoShield, false);
			
			// Only the first corridor door opens here; the others stay as OnEventStarted left
			// them.
			rushCorridorDoors[0].isOpened = true;

			// Wait until Ali passed the rush corridor
			while(!reachedBakarCatchUpCheckpoint)
				yield return null;

			state = State.BakarCatupUp;
		}


		// Bakar catch up part
		if(state == State.BakarCatupUp)
		{
			// Bakar is reset at the catch-up spawn and becomes the controlled character, and only
			// his stats panel stays visible.
			playerBakar.transform.position = bakarCatchUpSpawnPoint.position;
			playerBakar.transform.rotation = bakarCatchUpSpawnPoint.rotation;
			playerBakar.ResetStats();
			Singleton<PlayerCharactersManager>.instance.SwitchPlayer(playerBakar);

			Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(playerBakar, true);
			Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(playerAli, false);
			Singleton<PlayerPanelController>.instance.TogglePlayerStatsPanel(playerComot, false);

			Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);
			Singleton<VirtualPadController>.instance.ToggleActive(false);
			// Only Bakar is given control back after the dialog, so Ali stays uncontrollable at
			// aliWaitingPoint.
			TogglePlayerControllability(playerAli, false);
			TogglePlayerControllability(playerBakar, false);
			Singleton<GameUIManager>.instance.countdownTimer.PauseCountdown();
			Singleton<GameUIManager>.instance.dialogPanelController.Show(DialogBakarCatchUp);
			if(Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Closed)
				yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());

			Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
			Singleton<VirtualPadController>.instance.ToggleActive(true);
			TogglePlayerControllability(playerBakar, true);
			Singleton<GameUIManager>.instance.countdownTimer.StartCountdown();
			// Same rule as the previous part: a new escapeTime_Bakar duration is set only when no
			// timer exists yet.
			if(timer == null)
				StartCountdownTimer(escapeTime_Bakar);
			
			playerAli.transform.position = aliWaitingPoint.position;
			playerAli.transform.rotation = aliWaitingPoint.rotation;

		}

		// Play ends here only when the game state becomes Completed; reaching the destination
		// instead stops this coroutine through StartEnding's StopCurrentEvent.
		while(Singleton<GameManager>.instance.gameState != GameState.Completed)
			yield return null;
	}

	/// <summary>
	/// Movement is blocked through canControl and actions by disabling the action controller;
	/// passing true restores both.
	/// </summary>
	void TogglePlayerControllability(PlayerEntity playerEntity, bool canControl)
	{
		playerEntity.playerCharacterController.canControl = canControl;
		playerEntity.playerActionController.enabled = canControl;
	}

	/// <summary>
	/// Freezes the timer so it cannot trigger a game over after the destination is reached, and
	/// detaches the handlers so a continue or a re-entry cannot reach the destroyed event.
	/// </summary>
	void StartEnding()
	{
		Singleton<GameUIManager>.instance.countdownTimer.PauseCountdown();
		Singleton<GameUIManager>.instance.warningViewController.Close();
		Singleton<GameManager>.instance.GameReContinuedEvent -= OnGameReContinued;
		playerAli.playerAnimatorController.PickUpAnimationCompletedEvent -= OnAliPickedUpComot;
		escapePart2CheckPoint.TriggerEnterEvent -= OnTriggerEnterEscapePart2CheckPoint;
		bakarCatchUpCheckpoint.TriggerEnterEvent -= OnTriggerEnterBakarCatchUpCheckpoint;
		destinationCheckpoint.TriggerEnterEvent -= OnTriggerEnterDestination;
		Singleton<GameEventManager>.instance.StopCurrentEvent();
		Singleton<GameEventManager>.instance.PlayEvent(endingEvent);
	}

	void StartCountdownTimer(float duration)
	{
		// The timer and its finish handler are created once per instance, and later calls only
		// overwrite duration: a call with 10 after one with 30 leaves the same timer set to 10
		// seconds. The warning view is shown on every call.
		if(timer == null)
		{
			timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
			timer.CountdownFinishedEvent += OnTimerCountdownFinished;
		}

		timer.duration = duration;
		Singleton<GameUIManager>.instance.warningViewController.Show();
	}

	void OnTimerCountdownFinished()
	{
		Singleton<GameManager>.instance.GameOver();

		Singleton<GameUIManager>.instance.warningViewController.Close();
	}

	void OnAliPickedUpComot()
	{
		// Unsubscribing on the first completed pick-up means later pick-up animations are ignored,
		// and pickedUpComot stays true until ResetEvent.
		playerAli.playerAnimatorController.PickUpAnimationCompletedEvent -= OnAliPickedUpComot;
		pickedUpComot = true;
	}
	void OnTriggerEnterEscapePart2CheckPoint(CollisionMessageRelay sender, Collider otherCollider)
	{
		// Only Ali's own game object counts, so Comot or Bakar entering the checkpoint is ignored.
		if(otherCollider.gameObject == playerAli.gameObject)
			reachedEscapePart2CheckPoint = true;
	}
	void OnTriggerEnterBakarCatchUpCheckpoint(CollisionMessageRelay sender, Collider otherCollider)
	{
		if(otherCollider.gameObject == playerAli.gameObject)
			reachedBakarCatchUpCheckpoint = true;
	}
	void OnTriggerEnterDestination(CollisionMessageRelay sender, Collider otherCollider)
	{
		// Only Bakar entering the destination ends the event; Ali, who waits elsewhere, cannot
		// trigger it.
		if(otherCollider.gameObject == playerBakar.gameObject)
			StartEnding();
	}

}
