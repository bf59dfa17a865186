/*
 * A GenericDoor whose lightning lines and damage collider are shown only while it is closed. A
 * width helper spreads the panels and lines to span the gap.
 */
using UnityEngine;

public class ElectricGate : GenericDoor {

  public Transform panel1;
  public Transform panel2;
  public LightningLine[] lightningLines;
  public BoxCollider damageAreaCollider;

  [Range(1, 100)]
  public int width = 1;

  public override bool isOpened {
    get { return base.isOpened; }
    set {
      base.isOpened = value;
      // Syncs from the resulting isOpened, which can differ from value when GenericDoor plays its
      // open event instead of opening.
      UpdateLightningLines();
    }
  }

  private void UpdateLightningLines() {
    for (int i = 0; i < lightningLines.Length; ++i) {
      lightningLines[i].gameObject.SetActive(!isOpened);
    }
    damageAreaCollider.gameObject.SetActive(!isOpened);
  }

  /// <summary>
  /// For width 4, the panels sit at x -2 and 2 and the collider is 4 wide. Each line starts at x
  /// -2, and its end point sits 4 along local z.
  /// </summary>
  private void OnWidthChanged() {
    panel1.localPosition = new Vector3(-width / 2.0f, 0, 0);
    panel2.localPosition = new Vector3(width / 2.0f, 0, 0);
    var colliderSize = damageAreaCollider.size;
    colliderSize.x = width;
    damageAreaCollider.size = colliderSize;
    for (int i = 0; i < lightningLines.Length; ++i) {
      var lightningLine = lightningLines[i];
      var lineLocalPosition = lightningLine.transform.localPosition;
      lineLocalPosition.x = -width / 2.0f;
      lightningLine.transform.localPosition = lineLocalPosition;
      var endPointLocalPosition = lightningLine.endPoint.localPosition;
      endPointLocalPosition.z = width;
      lightningLine.endPoint.localPosition = endPointLocalPosition;
    }
  }

}
