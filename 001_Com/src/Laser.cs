/*
 * A beam that sphere-casts from its start point to its end point on each visible frame and stops
 * its line at the first hit. It destroys projectiles, and damages and pushes other entities at a
 * rate limited by damageInterval. It then moves its line, sparks and jittering glow to the beam's
 * ends.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

  public Transform startPoint;
  public Transform endPoint;
  public float radius = 0.2f;
  public float maxDistance = 100;
  public LayerMask hitableObjectLayers = ~0;
  public LineRenderer line;
  public Transform sparkStart;
  public Transform sparkEnd;
  public bool breakDefense;
  public GameObject damageEffectPrefab;
  public int damage = 1;
  public float damageForce = 50;
  public float damageInterval = -1;
  public LineRenderer lineGlow;
  public float defaultGlowThickness = 0.5f;
  public float glowThicknessExpansionRange = 0.5f;

  private float lastDamageTime;

  private void OnEnable() {
    UpdateLaser();
  }

  private void Update() {
    // Updates only while the line renderer is visible to a camera; OnEnable gives one update when
    // the object activates.
    if (line.isVisible) {
      UpdateLaser();
    }
  }

  public void UpdateLaser() {
    Vector3 startPointPosition;
    Vector3 endPointPosition;
    if (startPoint != null) {
      startPointPosition = startPoint.position;
    } else {
      startPointPosition = transform.position;
    }
    if (endPoint != null) {
      endPointPosition = endPoint.position;
    } else {
      // Without an end point, the beam runs maxDistance along the object's forward axis.
      endPointPosition = transform.position + transform.forward * maxDistance;
    }

    var castDir = endPointPosition - startPointPosition;
    RaycastHit raycastHit;
    if (Physics.SphereCast(startPointPosition, radius, castDir, out raycastHit, castDir.magnitude, hitableObjectLayers)) {
      // Shortens the beam to the hit's travel distance along the cast.
      endPointPosition = startPointPosition + castDir.normalized * raycastHit.distance;
      Entity hitEntity = raycastHit.collider.GetComponent<Entity>();
      if (hitEntity != null) {
        if (hitEntity is Projectile) {
          hitEntity.Kill();
        } else if (!hitEntity.isHurt) {
          bool canHit = true;
          IHitable hitable = hitEntity.GetComponent<IHitable>();
          if (hitable != null) {
            canHit = hitable.canHit;
          }
          if (canHit) {
            // A non-positive interval damages on every update. With an interval of 0.5, a hit at
            // 10.0 blocks further damage until unscaled time passes 10.5.
            if (damageInterval <= 0 || Time.unscaledTime - lastDamageTime > damageInterval) {
              hitEntity.ApplyDamage(damage, transform.position, null, breakDefense);
              if (damageEffectPrefab != null) {
                ObjectPool.Spawn(damageEffectPrefab, hitEntity.transform.position);
              }
              Vector3 damageForceDir;
              // The push goes sideways out of the beam, along the hit point's offset from the beam
              // axis, flattened to the horizontal. If that offset is zero, the push goes along the
              // beam instead.
              Vector3 hitPointToStartPoint = raycastHit.point - startPointPosition;
              Vector3 hitPointProjToLine = Vector3.Project(hitPointToStartPoint, castDir);
              damageForceDir = (hitPointToStartPoint - hitPointProjToLine).normalized;
              damageForceDir.y = 0;
              if (damageForceDir == Vector3.zero) {
                damageForceDir = castDir.normalized;
              }
              hitEntity.AddForce(damageForceDir * (startPoint == null ? damageForce : damageForce * 1.0f));
              lastDamageTime = Time.unscaledTime;
            }
          }
        }
      }
    }

    line.SetPosition(0, startPointPosition);
    line.SetPosition(1, endPointPosition);
    sparkStart.position = startPointPosition;
    sparkEnd.position = endPointPosition;
    if (lineGlow != null) {
      // The defaults give a width between 0 and 1, picked anew on each update, so the glow
      // flickers.
      float glowThickness = Random.Range(-glowThicknessExpansionRange, glowThicknessExpansionRange) + defaultGlowThickness;
      lineGlow.SetPosition(0, startPointPosition);
      lineGlow.SetPosition(1, endPointPosition);
      lineGlow.SetWidth(glowThickness, glowThickness);
    }
  }

}
