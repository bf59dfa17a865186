/*
 * Keeps the scene's player characters in a list sorted by an order key and tracks which one is
 * selected. Switching selection hands control, camera, virtual pad and stats panel to one
 * character, takes control from the rest, then raises PlayerChangedEvent. Characters registered
 * before Start get their panels and first selection in Start; later ones get a panel at once and
 * start without control. Respawn and revive run as coroutines on this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCharactersManager : Singleton<PlayerCharactersManager>
{
    /// <summary>
    /// Keyed by order, which PlayerEntity passes as its character id; SortedList.Add throws on a
    /// repeated key.
    /// </summary>
    private SortedList<int, PlayerEntity> orderedPlayerList = new SortedList<int, PlayerEntity>();

    public event System.Action<CharacterId> PlayerChangedEvent;

    private bool isInitialized;
    /// <summary>
    /// Index into players; its default of 0 makes selectedPlayer the first character even before
    /// any switch.
    /// </summary>
    private int selectedPLayerIndex;


    [Header("Player Revival")]

    public float playerRespawnDelay = 1.0f;
    public float playerRespawnActivationDelay = 0.5f;


    public IList<PlayerEntity> players
    {
        // Live view of the sorted values, so indices shift when a lower-ordered character is
        // added.
        get { return orderedPlayerList.Values; }
    }


    public PlayerEntity selectedPlayer
    {
        get
        {
            // Returns null for an out-of-range index, for example before any character registers.
            if (players == null || selectedPLayerIndex < 0 || selectedPLayerIndex >= players.Count)
                return null;
            
            return players[selectedPLayerIndex];
        }
    }


    void Start()
    {
        // Set first so that registrations from now on take the immediate path in AddPlayer.
        isInitialized = true;

        if (players != null && players.Count > 0)
        {
            // add stats panel for any player that's already added
            for (int i = 0; i < players.Count; i++)
            {
                Singleton<PlayerPanelController>.instance.AddPlayerStatsPanel(players[i]);
            }

            SwitchPlayer(0);
        }
    }


    void Update()
    {
        
    }
    

    public PlayerEntity GetPlayer(CharacterId playerId)
    {
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].characterId == playerId)
                return players[i];
        }

        return null;
    }

    
    public void AddPlayer(PlayerEntity playerEntity, int order)
    {
        // Captured before adding, since the insertion may move the selected character to a new
        // index.
        PlayerEntity selected = selectedPlayer;
        orderedPlayerList.Add(order, playerEntity);
        
        if (isInitialized)
        {
            // A player ordered before the selected one shifts it; the index follows it.
            if (selected != null)
                selectedPLayerIndex = players.IndexOf(selected);

            // Characters arriving after start stay uncontrolled until switched to.
            TogglePlayerControllability(playerEntity, false);
            Singleton<PlayerPanelController>.instance.AddPlayerStatsPanel(playerEntity);
        }
    }


    public void SwitchNextControllableCharacter()
    {
        if (players.Count <= 1)
            return;

        // Wraps around: with three characters, index 2 goes to 0.
        int targetIndex = (selectedPLayerIndex + 1) % players.Count;
        SwitchPlayer(targetIndex);
    }


    public void SwitchPlayer(CharacterId playerId)
    {
        PlayerEntity player = GetPlayer(playerId);

        if (player != null)
            SwitchPlayer(player);
    }


    public void SwitchPlayer(PlayerEntity playerEntity)
    {
        SwitchPlayer(players.IndexOf(playerEntity));
    }


    public void SwitchPlayer(int index)
    {
        // Set before the loop so that selectedPlayer inside TogglePlayerControllability already
        // refers to the new character.
        selectedPLayerIndex = index;

        // disable control of all other players
        for (int i = 0; i < players.Count; i++)
        {
            TogglePlayerControllability(players[i], i == index);
        }

        PlayerEntity player = players[index];

        // camera
        Singleton<MainCameraController>.instance.SetTarget(player.transform);

        // pad controller
        Singleton<VirtualPadController>.instance.UpdatePrimaryActionButton();
        Singleton<VirtualPadController>.instance.UpdateGadgetButtons();

        // panel
        Singleton<PlayerPanelController>.instance.SetActivePlayerStatsPanel(player);

        // event
        if (PlayerChangedEvent != null)
            PlayerChangedEvent(player.characterId);
    }


    /// <summary>
    /// Granting control also turns physics mode off so the CharacterController drives the body.
    /// Removing it clears input and ends any interaction whose target is the selected character's
    /// object.
    /// </summary>
    void TogglePlayerControllability(PlayerEntity playerEntity, bool canControl)
    {
        playerEntity.playerCharacterController.canControl = canControl;

        playerEntity.playerActionController.enabled = canControl;

        if (canControl)
        {
            playerEntity.playerCharacterController.TogglePhysics(false);
        }
        else
        {
            playerEntity.playerCharacterController.CancelMovementInput();
            
            InteractableObject targetObject = playerEntity.playerActionController.GetInteractingTarget();

            if (targetObject != null && targetObject.gameObject == selectedPlayer.gameObject)
            {
                playerEntity.playerActionController.ForceEndInteraction();
            }
        }
    }


    public void RespawnPlayer(PlayerEntity playerEntity, int respawnDamage)
    {
        // Runs on this object because a killed character's GameObject is inactive, and coroutines
        // can't start on an inactive object.
        StartCoroutine(RespawningPlayer(playerEntity, respawnDamage));
    }


    IEnumerator RespawningPlayer(PlayerEntity playerEntity, int respawnDamage)
    {
        // Waits playerRespawnDelay; the entity's Respawn then moves it, waits the activation delay
        // and reactivates it.
        yield return new WaitForSeconds(playerRespawnDelay);

        yield return StartCoroutine(playerEntity.Respawn(playerRespawnActivationDelay, respawnDamage));
    }


    public void ReviveDeadPlayers()
    {
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].hp <= 0)
            {
                RevivePlayer(players[i]);
            }
        }
    }


    public void RevivePlayer(PlayerEntity playerEntity)
    {
        StartCoroutine(RevivingPlayer(playerEntity));
    }


    IEnumerator RevivingPlayer(PlayerEntity playerEntity)
    {
        yield return StartCoroutine(playerEntity.Respawn(playerRespawnActivationDelay, 0));

        // Stats are reset only after the character is active again.
        playerEntity.ResetStats();
    }
}
