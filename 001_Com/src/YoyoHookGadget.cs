/*
 * A gadget whose button and cancel overrides all have empty bodies.
 */
using UnityEngine;

public class YoyoHookGadget : Gadget {
	
    public override void OnActionButtonDown() {
    }

    public override void OnActionButtonPressed() {
    }

    public override void OnActionButtonUp() {
    }

    public override void Cancel() {
    }
}
