/*
 * A one-way switch turned on by a Projectile entering a separate trigger object, whose relay
 * forwards enter events here. Once on, that trigger is made unhittable and the on material is
 * shown.
 */
using UnityEngine;

public class LaserGateSwitch : Switch {

  public GameObject switchTrigger;
  public Renderer switchRenderer;
  public Material switchMaterialOff;
  public Material switchMaterialOn;

  private IHitable hitableSwitchTrigger;

  private void Awake() {
    // This runs in Awake so the IHitable is fetched before OnValueChanged can use it.
    switchTrigger.GetComponent<CollisionMessageRelay>().TriggerEnterEvent += (sender, otherCollider) => OnTriggerEnter(otherCollider);
    hitableSwitchTrigger = switchTrigger.GetComponent<IHitable>();
  }

  protected virtual void OnTriggerEnter(Collider otherCollider) {
    if (isOn) { return; }
    Projectile projectile = otherCollider.GetComponent<Projectile>();
    if (projectile == null) { return; }

    isOn = true;
  }

  protected override void OnValueChanged() {
    base.OnValueChanged();
    hitableSwitchTrigger.canHit = !isOn;
    switchRenderer.material = isOn ? switchMaterialOn : switchMaterialOff;
  }

}
