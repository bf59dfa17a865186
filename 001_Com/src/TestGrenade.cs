/*
 * Pressing O launches a grenade at a fixed angle from the firing point toward the Player-tagged
 * object, and spawns a pooled indicator one unit above that target.
 */
using UnityEngine;
using ProjectConstants;
public class TestGrenade : MonoBehaviour {
  public Grenade grenadePrefab;
  public Transform firingPoint;
  public Transform indicatorPrefab;

  public float angle = 45f;

  void Update () {
    if (Input.GetKeyDown (KeyCode.O)) {
      Launch();
    }
  }

  void Launch() {
    Vector3 targetPosition = GameObject.FindWithTag ("Player").transform.position;
    Grenade grenade = Instantiate (grenadePrefab);
    float gravity = -grenade.gravity;
    Vector3 velocity = ProjectileTrajectoryHelper.CalculateProjectileVelocityWithAngle (angle, firingPoint.position, targetPosition, gravity);
    // The grenade is placed at firingPoint, the same start point the velocity was solved for.
    grenade.transform.position = firingPoint.position;
    grenade.SetVelocity (velocity);

    ObjectPool.Spawn (indicatorPrefab, targetPosition + Vector3.up * 1f);
  }
}
