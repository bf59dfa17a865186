/*
 * Moves the object under the assigned parent whenever it becomes enabled.
 */
using UnityEngine;

public class SetParentOnEnable : MonoBehaviour {
    public Transform parent;

    void OnEnable() {
        transform.SetParent(parent);
    }
}
