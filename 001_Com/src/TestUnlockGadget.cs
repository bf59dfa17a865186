/*
 * Unlocks the configured gadget in the game data as soon as this object starts.
 */
using UnityEngine;
using ProjectConstants;

public class TestUnlockGadget : MonoBehaviour {
  public GadgetId gadgetId;
  void Start() {
    GameDataManager.gameData.UnlockGadget(this.gadgetId);
  }
}
