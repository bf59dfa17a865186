/*
 * A GenericDoor that opens or closes each child LaserDoorBar along with itself, following the
 * resulting state. The Assign Bars context menu fills the list from the hierarchy.
 */
using UnityEngine;

public class LaserDoor : GenericDoor {

  public LaserDoorBar[] bars;

  public override bool isOpened {
    get { return base.isOpened; }
    set {
      base.isOpened = value;
      if (bars != null) {
        for (int i = 0; i < bars.Length; ++i) {
          if (bars[i] != null) {
            bars[i].isOpened = isOpened;
          }
        }
      }
    }
  }

  [ContextMenu("Assign Bars")]
  public void AssignBars() {
    bars = GetComponentsInChildren<LaserDoorBar>();
  }

}
