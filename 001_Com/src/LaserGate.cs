/*
 * A GenericDoor that keeps its lasers' objects active only while it is closed, resyncing them
 * after each isOpened assignment.
 */
using UnityEngine;

public class LaserGate : GenericDoor {

  public Laser[] lasers;

  public override bool isOpened {
    get { return base.isOpened; }
    set {
      base.isOpened = value;
      UpdateLasers();
    }
  }

  private void UpdateLasers() {
    for (int i = 0; i < lasers.Length; ++i) {
      lasers[i].gameObject.SetActive(!isOpened);
    }
  }

}
