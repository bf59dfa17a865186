/*
 * Routes the player's action buttons to an interaction with a nearby object, the equipped weapon,
 * or one of three gadget slots. A trigger relay reports colliders entering and leaving a zone, and
 * the latest interactable one becomes the detected target, which may show an interaction icon.
 * UpdateAction must be called from outside each frame: it drops stale targets and releases
 * finished handlers, then sends Action1 to interaction-or-weapon and Action2 to Action4 to gadget
 * slots 0 to 2. Gadget slots are mirrored into the saved player stats whenever game data exists.
 * Pausing, game end, focus loss and disabling all end the interaction and cancel gadgets.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerActionController : MonoBehaviour
{
    /// <summary>
    /// ~0 sets every bit, so by default every layer counts; OnInteractionTriggerEnter ignores
    /// colliders whose layer is outside this mask.
    /// </summary>
    public LayerMask interactableObjectLayers = ~0;
    public PlayerEntity playerEntity;
    public PlayerCharacterController playerCharacterController;
    public PlayerWeapon equippedWeapon;
    public CollisionMessageRelay interactionTrigger;
    /// <summary>
    /// Start keys these by targetType, so if two share a targetType the later entry wins in
    /// handlerLookup, while GetInteractionHandler&lt;T&gt; returns the first match by type.
    /// </summary>
    public InteractableObjectHandler[] interactableObjectHandlers;
    public InteractionIconController interactionIconController;

    public Transform gadgetContainer;
    public DestinationIndicator destinationIndicator;

    public bool enablePrimaryAction = true;
    public bool enableSecondaryAction = true;

    /// <summary>
    /// Maps the type name string from Type.ToString, which includes the namespace, to its handler;
    /// filled once in Start.
    /// </summary>
    private Dictionary<string, InteractableObjectHandler> handlerLookup = new Dictionary<string, InteractableObjectHandler>();
    /// <summary>
    /// Only the most recently entered interactable is tracked; entering a second one replaces the
    /// first.
    /// </summary>
    private InteractableObject detectedInteractableObject;
    private Collider detectedInteractableObjectCollider;
    /// <summary>
    /// Non-null from the moment a handler starts an interaction until it is seen to no longer
    /// report isInteracting.
    /// </summary>
    private InteractableObjectHandler selectedHandler;
    /// <summary>
    /// Cached so ToggleInteractionIcon touches the icon controllers only when visibility actually
    /// changes.
    /// </summary>
    private bool isInteractionIconVisible;
    private const int MaxEquippableGadgetCount = 3;
    /// <summary>
    /// Slot i is driven by button Action(i+2); a null entry is an empty slot.
    /// </summary>
    private Gadget[] equippedGadgets = new Gadget[MaxEquippableGadgetCount];
    /// <summary>
    /// Gadgets listed here stay equipped but ignore all secondary button input.
    /// </summary>
    private List<GadgetId> disabledGadgetIds = new List<GadgetId>();

    /// <summary>
    /// Subscribing here rather than in OnEnable means pause and game-state events reach this
    /// component even while it is disabled.
    /// </summary>
    private void Awake()
    {
        Singleton<GameManager>.instance.GamePausedEvent += OnGamePaused;
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
    }

    private void Start()
    {
        interactionTrigger.TriggerEnterEvent += OnInteractionTriggerEnter;
        interactionTrigger.TriggerExitEvent += OnInteractionTriggerExit;

        // A handler whose targetType repeats an earlier one overwrites it in the lookup.
        for (int i = 0; i < interactableObjectHandlers.Length; i++)
        {
            handlerLookup[interactableObjectHandlers[i].targetType] = interactableObjectHandlers[i];
        }

        // Restores the saved loadout; without game data all slots stay empty. Undefined entries
        // and indexes past slot 2 are skipped by EquipGadget's guards.
        GameData gameData = GameDataManager.gameData;
        if (gameData != null)
        {
            PlayerStatsData playerStatsData = gameData.GetPlayerStatsData(playerEntity.characterId);
            for (int i = 0; i < playerStatsData.equippedGadgets.Length; i++)
            {
                EquipGadget(playerStatsData.equippedGadgets[i], i);
            }
        }
    }

    private void OnEnable()
    {
        if (equippedWeapon != null)
        {
            equippedWeapon.enabled = true;
        }
        if (destinationIndicator != null)
        {
            destinationIndicator.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops ongoing actions while the component is off; the icon is hidden through
    /// ToggleInteractionIcon so the cached flag stays in step.
    /// </summary>
    private void OnDisable()
    {
        EndInteraction();
        CancelGadget();
        if (equippedWeapon != null)
        {
            equippedWeapon.enabled = false;
        }
        ToggleInteractionIcon(false);
        if (destinationIndicator != null)
        {
            destinationIndicator.gameObject.SetActive(false);
        }
    }

    public void UpdateAction()
    {
        // Needed because this method is called from outside and would otherwise handle input while
        // disabled.
        if (!enabled)
        {
            return;
        }

        // Drops the target if it was destroyed (a destroyed Unity object compares equal to null,
        // which also stops the collider from being read), its collider was disabled, or it left
        // the active hierarchy.
        if (detectedInteractableObject == null ||
            !detectedInteractableObjectCollider.enabled ||
            !detectedInteractableObject.gameObject.activeInHierarchy)
        {
            detectedInteractableObject = null;
            detectedInteractableObjectCollider = null;
            ToggleInteractionIcon(false);
        }

        // Check if we're done interacting
        if (selectedHandler != null && !selectedHandler.isInteracting)
        {
            selectedHandler = null;
        }

        // Process inputs
        if (enablePrimaryAction)
        {
            // Down, held and up are tested as an else-if chain, so one frame yields at most one of
            // them; the frame the button goes down is handled by Down only.
            if (Singleton<GameInput>.instance.GetButtonDown("Action1"))
            {
                OnPrimaryActionButtonDown();
            }
            else if (Singleton<GameInput>.instance.GetButton("Action1"))
            {
                OnPrimaryActionButtonPressed();
            }
            else if (Singleton<GameInput>.instance.GetButtonUp("Action1"))
            {
                OnPrimaryActionButtonUp();
            }
        }

        if (enableSecondaryAction)
        {
            // All six gadget checks form one chain, so only one secondary button is served per
            // frame, with Action2 ahead of Action3 and Action3 ahead of Action4; for example,
            // holding Action2 while pressing Action3 runs only slot 0's held handler that frame.
            if (Singleton<GameInput>.instance.GetButtonDown("Action2"))
            {
                OnSecondaryActionButtonDown(0);
            }
            else if (Singleton<GameInput>.instance.GetButton("Action2"))
            {
                OnSecondaryActionButtonPressed(0);
            }
            else if (Singleton<GameInput>.instance.GetButtonUp("Action2"))
            {
                OnSecondaryActionButtonUp(0);
            }
            else if (Singleton<GameInput>.instance.GetButtonDown("Action3"))
            {
                OnSecondaryActionButtonDown(1);
            }
            else if (Singleton<GameInput>.instance.GetButton("Action3"))
            {
                OnSecondaryActionButtonPressed(1);
            }
            else if (Singleton<GameInput>.instance.GetButtonUp("Action3"))
            {
                OnSecondaryActionButtonUp(1);
            }
            else if (Singleton<GameInput>.instance.GetButtonDown("Action4"))
            {
                OnSecondaryActionButtonDown(2);
            }
            else if (Singleton<GameInput>.instance.GetButton("Action4"))
            {
                OnSecondaryActionButtonPressed(2);
            }
            else if (Singleton<GameInput>.instance.GetButtonUp("Action4"))
            {
                OnSecondaryActionButtonUp(2);
            }
        }
    }

    public void SetWeaponLevel(int level)
    {
        if (equippedWeapon != null)
        {
            equippedWeapon.level = level;
        }
    }

    public void ToggleInteractionTrigger(bool active)
    {
        // Activates or deactivates the detection zone's GameObject; the currently detected target
        // is left as it is.
        interactionTrigger.gameObject.SetActive(active);
    }

    public bool HasInteraction()
    {
        // Can stay true after the handler stops interacting, until UpdateAction or a primary
        // button handler releases it.
        return selectedHandler != null;
    }

    public InteractableObject GetInteractingTarget()
    {
        // Unlike HasInteraction, this also requires the handler to still report isInteracting.
        if (selectedHandler != null && selectedHandler.isInteracting)
        {
            return selectedHandler.target;
        }
        return null;
    }

    public void EndInteraction()
    {
        if (selectedHandler != null)
        {
            selectedHandler.EndInteraction();
            // The handler is kept if it still reports interacting after EndInteraction, so an
            // interaction that winds down over several frames is released later by UpdateAction.
            if (!selectedHandler.isInteracting)
            {
                selectedHandler = null;
            }
        }
    }

    public void ForceEndInteraction()
    {
        if (selectedHandler != null)
        {
            // Releases the handler unconditionally, whatever isInteracting reports afterwards.
            selectedHandler.ForceEndInteraction();
            selectedHandler = null;
        }
    }

    private void ToggleInteractionIcon(bool active)
    {
        if (isInteractionIconVisible == active)
        {
            return;
        }

        isInteractionIconVisible = active;
        
        interactionIconController.ToggleActive(active);
        // The virtual pad is optional and is updated only when its singleton exists.
        if (Singleton<VirtualPadController>.instance != null)
        {
            Singleton<VirtualPadController>.instance.primaryActionButton.ToggleInteractionIcon(active);
        }
    }

    public T GetInteractionHandler<T>() where T : InteractableObjectHandler
    {
        // Linear search returning the first handler assignable to T, subclasses included; null
        // when none matches.
        for (int i = 0; i < interactableObjectHandlers.Length; i++)
        {
            if (interactableObjectHandlers[i] is T)
            {
                return interactableObjectHandlers[i] as T;
            }
        }
        return null;
    }

    /// <summary>
    /// Tries the exact runtime type name, then only the direct base type's name: an object of type
    /// B deriving from A uses the handler keyed "B" if present, else the one keyed "A". Deeper
    /// ancestors are never checked, and the keys must include the namespace as Type.ToString does.
    /// </summary>
    private InteractableObjectHandler GetInteractionHandler(InteractableObject interactableObject)
    {
        InteractableObjectHandler handler = null;
        handlerLookup.TryGetValue(interactableObject.GetType().ToString(), out handler);

        // If handler is null, look for a handler with the base type
        if (handler == null)
        {
            handlerLookup.TryGetValue(interactableObject.GetType().BaseType.ToString(), out handler);
        }

        return handler;
    }

    public Gadget GetEquippedGadget(int index)
    {
        // Returns null both for an out-of-range index and for an empty slot.
        if (index < 0 || index >= equippedGadgets.Length)
        {
            return null;
        }
        return equippedGadgets[index];
    }

    public bool IsEquipped(GadgetId gadgetId)
    {
        for (int i = 0; i < equippedGadgets.Length; i++)
        {
            if (equippedGadgets[i] == null)
            {
                continue;
            }

            if (equippedGadgets[i].gadgetId == gadgetId)
            {
                return true;
            }
        }
        return false;
    }

    public void EquipGadget(GadgetId gadgetId, int index)
    {
        // Undefined cannot be used to clear a slot; RemoveGadget does that.
        if (gadgetId == GadgetId.Undefined)
        {
            return;
        }

        if (index < 0 || index >= equippedGadgets.Length)
        {
            return;
        }

        // Re-equipping the same id in the same slot keeps the existing instance and its state.
        if (equippedGadgets[index] != null &&
            equippedGadgets[index].gadgetId == gadgetId)
        {
            return;
        }

        // Remove existing gadget
        RemoveGadget(index);

        // Avoid same gadget being equipped in multiple slots
        for (int i = 0; i < equippedGadgets.Length; i++)
        {
            if (equippedGadgets[i] == null)
            {
                continue;
            }

            if (equippedGadgets[i].gadgetId == gadgetId)
            {
                RemoveGadget(i);
            }
        }

        // Create new gadget instance
        GameObject gadgetPrefab = GadgetInfoManager.LoadGadgetPrefab(gadgetId);
        // The slot has already been cleared and saved as Undefined at this point, so a failed load
        // leaves it empty.
        if (gadgetPrefab == null)
        {
            Debug.Log("Failed to load gadget prefab for " + gadgetId);
            return;
        }

        GameObject gadgetObject = Instantiate(gadgetPrefab);
        // The prefab must carry a Gadget component on its root object.
        Gadget gadget = gadgetObject.GetComponent<Gadget>();
        // The gadget receives this component's GameObject before being parented under
        // gadgetContainer with zero local offset and rotation.
        gadget.Initialize(gameObject);
        gadget.transform.SetParent(gadgetContainer);
        gadget.transform.localPosition = Vector3.zero;
        gadget.transform.localRotation = Quaternion.identity;

        equippedGadgets[index] = gadget;

        // Saved only when game data is loaded; the saved equippedGadgets array must have at least
        // three entries.
        GameData gameData = GameDataManager.gameData;
        if (gameData != null)
        {
            PlayerStatsData playerStatsData = gameData.GetPlayerStatsData(playerEntity.characterId);
            playerStatsData.equippedGadgets[index] = gadgetId;
        }
    }

    /// <summary>
    /// Destroys the slot's instance and writes Undefined to the save even when the slot was already
    /// empty.
    /// </summary>
    public void RemoveGadget(int index)
    {
        if (index < 0 || index >= equippedGadgets.Length)
        {
            return;
        }

        Gadget gadget = equippedGadgets[index];
        if (gadget != null)
        {
            Destroy(gadget.gameObject);
            equippedGadgets[index] = null;
        }

        GameData gameData = GameDataManager.gameData;
        if (gameData != null)
        {
            PlayerStatsData playerStatsData = gameData.GetPlayerStatsData(playerEntity.characterId);
            playerStatsData.equippedGadgets[index] = GadgetId.Undefined;
        }
    }

    /// <summary>
    /// Cancels every equipped gadget but leaves them all equipped.
    /// </summary>
    public void CancelGadget()
    {
        for (int i = 0; i < equippedGadgets.Length; i++)
        {
            Gadget gadget = equippedGadgets[i];
            if (gadget != null)
            {
                gadget.Cancel();
            }
        }
    }

    /// <summary>
    /// The enabled parameter hides the MonoBehaviour property inside this method. Each id appears
    /// in the disabled list at most once.
    /// </summary>
    public void ToggleGadgetFunctionality(GadgetId gadgetId, bool enabled)
    {
        if (enabled)
        {
            disabledGadgetIds.Remove(gadgetId);
        }
        else
        {
            if (!disabledGadgetIds.Contains(gadgetId))
            {
                disabledGadgetIds.Add(gadgetId);
            }
        }
    }

    public bool IsGadgetDisabled(GadgetId gadgetId)
    {
        return disabledGadgetIds.Contains(gadgetId);
    }

    public void EnableAllGadgetsFunctionality()
    {
        disabledGadgetIds.Clear();
    }

    #region Event Methods

    /// <summary>
    /// An ongoing interaction gets the press first, then a detected object, then the weapon. If an
    /// object is detected but has no handler or CanInteract fails, the press does nothing and the
    /// weapon is not used.
    /// </summary>
    private void OnPrimaryActionButtonDown()
    {
        if (selectedHandler != null && selectedHandler.isInteracting)
        {
            selectedHandler.OnInteractionButtonDown();
        }
        else if (detectedInteractableObject != null)
        {
            // Check if we can interact with the detected object
            InteractableObjectHandler handler = GetInteractionHandler(detectedInteractableObject);
            if (handler != null && handler.CanInteract(detectedInteractableObject))
            {
                // Gadgets are cancelled first, then the handler gets StartInteraction followed by
                // this same button-down, and the icon is hidden while interacting.
                CancelGadget();

                selectedHandler = handler;
                selectedHandler.StartInteraction(detectedInteractableObject);
                selectedHandler.OnInteractionButtonDown();
                ToggleInteractionIcon(false);
            }
        }
        else if (equippedWeapon != null)
        {
            equippedWeapon.OnActionButtonDown();
            Messenger.Broadcast<Entity>(GameMessages.UseWeapon, playerEntity);
        }
    }

    private void OnPrimaryActionButtonPressed()
    {
        // Once the handler stops interacting it is released, so a button still held goes to the
        // weapon from the next frame.
        if (selectedHandler != null)
        {
            selectedHandler.OnInteractionButtonPressed();
            if (!selectedHandler.isInteracting)
            {
                selectedHandler = null;
            }
        }
        else if (equippedWeapon != null)
        {
            equippedWeapon.OnActionButtonPressed();
        }
    }

    private void OnPrimaryActionButtonUp()
    {
        // Release goes to the held handler rather than the weapon; the handler is dropped if that
        // ends its interaction.
        if (selectedHandler != null)
        {
            selectedHandler.OnInteractionButtonUp();
            if (!selectedHandler.isInteracting)
            {
                selectedHandler = null;
            }
        }
        else if (equippedWeapon != null)
        {
            equippedWeapon.OnActionButtonUp();
        }
    }

    private void OnSecondaryActionButtonDown(int gadgetIndex)
    {
        // Out-of-range slots, empty slots and gadgets whose id is disabled ignore the press.
        if (gadgetIndex < 0 || gadgetIndex >= equippedGadgets.Length)
        {
            return;
        }

        Gadget gadget = equippedGadgets[gadgetIndex];
        if (gadget == null)
        {
            return;
        }

        if (IsGadgetDisabled(gadget.gadgetId))
        {
            return;
        }

        // Cancel target gadget's cancellable gadgets
        for (int i = 0; i < equippedGadgets.Length; i++)
        {
            if (i == gadgetIndex)
            {
                continue;
            }

            Gadget cancellableGadget = equippedGadgets[i];
            if (cancellableGadget == null)
            {
                continue;
            }

            if (cancellableGadget.cancellableGadgets != null && cancellableGadget.cancellableGadgets.Contains(gadget.gadgetId))
            {
                cancellableGadget.Cancel();
            }
        }
        
        gadget.OnActionButtonDown();
        // Broadcast only on button down, not for held input or release.
        Messenger.Broadcast<GadgetId>(GameMessages.UseGadget, gadget.gadgetId);
    }

    private void OnSecondaryActionButtonPressed(int gadgetIndex)
    {
        // Held input has the same guards as button down but cancels no other gadgets and
        // broadcasts nothing.
        if (gadgetIndex < 0 || gadgetIndex >= equippedGadgets.Length)
        {
            return;
        }

        Gadget gadget = equippedGadgets[gadgetIndex];
        if (gadget == null)
        {
            return;
        }

        if (IsGadgetDisabled(gadget.gadgetId))
        {
            return;
        }
        
        gadget.OnActionButtonPressed();
    }

    private void OnSecondaryActionButtonUp(int gadgetIndex)
    {
        // Release has the same guards, with no cancelling or broadcast.
        if (gadgetIndex < 0 || gadgetIndex >= equippedGadgets.Length)
        {
            return;
        }

        Gadget gadget = equippedGadgets[gadgetIndex];
        if (gadget == null)
        {
            return;
        }

        if (IsGadgetDisabled(gadget.gadgetId))
        {
            return;
        }
        
        gadget.OnActionButtonUp();
    }

    private void OnInteractionTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        // Ignored while disabled, for layers outside the mask, and for colliders whose own
        // GameObject lacks an InteractableObject.
        if (!enabled)
        {
            return;
        }

        if (!LayerHelper.ContainsLayer(interactableObjectLayers, otherCollider.gameObject.layer))
        {
            return;
        }

        // Check if a new interactable object has entered the trigger zone
        InteractableObject interactableObject = otherCollider.gameObject.GetComponent<InteractableObject>();
        if (interactableObject != null)
        {
            // Recorded even when no handler accepts it, so the primary button then does nothing
            // instead of using the weapon.
            detectedInteractableObject = interactableObject;
            detectedInteractableObjectCollider = otherCollider;

            InteractableObjectHandler handler = GetInteractionHandler(detectedInteractableObject);
            // The icon is shown only if a handler exists, accepts the object, and no interaction
            // is held.
            if (handler != null && handler.CanInteract(detectedInteractableObject) && !HasInteraction())
            {
                // Show interaction icon if there is a suitable handler and we are not busy with other interactions
                ToggleInteractionIcon(true);
            }
        }
    }

    private void OnInteractionTriggerExit(CollisionMessageRelay sender, Collider otherCollider)
    {
        // Clear current target
        if (otherCollider == detectedInteractableObjectCollider)
        {
            detectedInteractableObject = null;
            detectedInteractableObjectCollider = null;
            ToggleInteractionIcon(false);
        }
    }

    /// <summary>
    /// Only pausing triggers the teardown; unpausing does nothing.
    /// </summary>
    private void OnGamePaused(bool isPaused)
    {
        if (isPaused)
        {
            EndInteraction();
            CancelGadget();
        }
    }

    private void OnGameStateChanged(GameState gameState)
    {
        // Other game states are ignored.
        if (gameState == GameState.Completed || gameState == GameState.GameOver)
        {
            EndInteraction();
            CancelGadget();
        }
    }

    /// <summary>
    /// Unity calls this when the window gains or loses focus; only losing focus tears down
    /// interaction and gadgets.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            EndInteraction();
            CancelGadget();
        }
    }

    #endregion
}
