/*
 * Stun effect type adding nothing to StatusEffect; its class name is the prefab name Add loads.
 */
using UnityEngine;

public class StunStatusEffect : StatusEffect
{
}
