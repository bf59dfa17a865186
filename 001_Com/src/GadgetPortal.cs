/*
 * An interactable portal that unlocks a gadget. On Start it loads the gadget's info and icon.
 * While activated, it accepts interaction only from the matching character, and on interaction it
 * requests the unlock event followed by optional dialog and tutorial events.
 */
using UnityEngine;

public class GadgetPortal : GenericInterctableObject {

  private const string GadgetUnlockEventName = "GadgetUnlockEvent";
  private const string DialogEventName = "DialogEvent";
  private const string TutorialEventName = "TutorialEvent";

  public Animator animator;
  public Renderer gadgetHologramRenderer;
  public GadgetId gadgetId;
  public string subsequentDialogName;
  public string subsequentTutorialName;
  public Door doorExit;
  public GameObject unlockEffect;

  private GadgetInfo gadgetInfo;
  private bool isActivated;

  void Start() {
    gadgetInfo = GadgetInfoManager.GetGadgetInfo(gadgetId);
    // Portals start activated, and ToggleActiveState also drives the animator's isActivated flag.
    ToggleActiveState(true);
    gadgetHologramRenderer.material.mainTexture = GadgetInfoManager.LoadGadgetIcon(gadgetId).texture;
  }

  public void TriggerUnlockEffect() {
    animator.Play("Unlock");
    if (unlockEffect != null) {
      unlockEffect.SetActive(true);
    }
  }

  public void ToggleActiveState(bool active) {
    isActivated = active;
    animator.SetBool("isActivated", isActivated);
  }

  public override bool CanInteract(InteractableObjectHandler handler) {
    if (!isActivated) { return false; }

    // Only the character the gadget belongs to can use this portal; any other character gets false
    // before the base checks run.
    if (gadgetInfo.characterId != handler.playerEntity.characterId) {
      return false;
    }

    return base.CanInteract(handler);
  }

  public override void OnInteractionButtonDown() {
    // The initializer callback hands the event the gadget id and this portal.
    Singleton<GameEventManager>.instance.PlayEvent(GadgetUnlockEventName, (GameEventObject eventObject) => {
      var unlockEvent = (GadgetUnlockEvent)eventObject;
      unlockEvent.gadgetId = gadgetId;
      unlockEvent.gadgetPortal = this;
    });
    if (!string.IsNullOrEmpty(subsequentDialogName)) {
      GenericGameEventPlayer.PlayDialogEvent(subsequentDialogName);
    }

    // Requested after the optional dialog and before the optional tutorial, in that order.
    GenericGameEventPlayer.PlayGadgetMenuTutorialEvent();

    if (!string.IsNullOrEmpty(subsequentTutorialName)) {
      GenericGameEventPlayer.PlayTutorialEvent(subsequentTutorialName);
    }
  }

}
