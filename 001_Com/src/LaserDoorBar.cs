/*
 * A laser bar whose collider and visible line are both off while it is open and on while it is
 * closed.
 */
using UnityEngine;

public class LaserDoorBar : MonoBehaviour {

  public Collider barCollider;
  public GameObject laserLine;
  private bool _isOpened;

  public bool isOpened {
    get { return _isOpened; }
    set {
      _isOpened = value;
      this.barCollider.enabled = !_isOpened;
      laserLine.SetActive(!_isOpened);
    }
  }
}
