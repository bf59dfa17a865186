/*
 * A pressure switch turned on by a player stepping onto a relayed trigger. With
 * turnOffIfNothingAbove, it tracks the players on it and turns off once none remain; otherwise it
 * stays on after the first press.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorSwitch : Switch {

  public CollisionMessageRelay switchTrigger;
  public Renderer switchRenderer;
  public Material switchMaterialOff;
  public Material switchMaterialOn;
  public bool turnOffIfNothingAbove = true;

  private List<PlayerEntity> triggerEntities = new List<PlayerEntity>();

  private void Start() {
    switchTrigger.TriggerEnterEvent += OnSwitchTriggerEnter;
    switchTrigger.TriggerExitEvent += OnSwitchTriggerExit;
  }

  protected override void Update() {
    base.Update();
    // Players destroyed or deactivated while on the switch are pruned here, so the switch still
    // turns off without their exit event.
    if (turnOffIfNothingAbove && isOn && triggerEntities.Count > 0) {
      for (int i = 0; i < triggerEntities.Count; ++i) {
        if (triggerEntities[i] == null || !triggerEntities[i].gameObject.activeInHierarchy) {
          triggerEntities.RemoveAt(i);
          // Steps back so the element shifted into slot i is checked too.
          i--;
        }
      }
      if (triggerEntities.Count == 0) {
        isOn = false;
      }
    }
  }

  void OnSwitchTriggerEnter(CollisionMessageRelay sender, Collider otherCollider) {
    PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
    if (playerEntity != null) {
      // Contains keeps one entry per player, even if several of its colliders enter.
      if (turnOffIfNothingAbove && !triggerEntities.Contains(playerEntity)) {
        triggerEntities.Add(playerEntity);
      }
      isOn = true;
    }
  }

  void OnSwitchTriggerExit(CollisionMessageRelay sender, Collider otherCollider) {
    if (!turnOffIfNothingAbove) { return; }

    PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
    if (playerEntity != null) {
      triggerEntities.Remove(playerEntity);
      if (triggerEntities.Count == 0) {
        isOn = false;
      }
    }
  }

  protected override void OnValueChanged() {
    base.OnValueChanged();
    switchRenderer.material = isOn ? switchMaterialOn : switchMaterialOff;
  }

}
