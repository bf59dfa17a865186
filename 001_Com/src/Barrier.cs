using UnityEngine;

/// <summary>
/// The visible shell of the force barrier gadget, shown around the player while the gadget keeps the
/// player invulnerable. The gadget turns this object on and off and flashes the "_ImpactPower" float
/// of mainRenderer's material when it appears.
/// </summary>
public class Barrier : MonoBehaviour
{
	public Renderer mainRenderer;
}
