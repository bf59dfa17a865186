/*
 * Marker component: ElectricFloor skips the damage and the push for any entity that carries it.
 */
using UnityEngine;

public class ElectricFloorProtector : MonoBehaviour {
}
