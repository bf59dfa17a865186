/*
 * Backs IHitable.canHit with a serialized field that can be edited in the Inspector.
 */
using UnityEngine;

public class HitableObject : MonoBehaviour, IHitable {

  [SerializeField]
  private bool _canHit;

  public bool canHit {
    get {
      return _canHit;
    }
    set {
      _canHit = value;
    }
  }

}
