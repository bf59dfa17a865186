/*
 * An energy vision view with no behaviour of its own, using only EnergyVisionViewController.
 */
using UnityEngine;

public class IrisViewController : EnergyVisionViewController
{
}
