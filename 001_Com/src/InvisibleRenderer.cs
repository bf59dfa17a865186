/*
 * Swaps one renderer's material to an invisible one and back, remembering the material in use at
 * the moment it turns invisible.
 */
using UnityEngine;
//enables and disables invisibility allowing the invisible gadget to
//render the object invisible or revert to its previous material
public class InvisibleRenderer : MonoBehaviour {
    //the components main renderer
    public Renderer targetRenderer;
    public Material invisibleMaterial;

    private Material visibleMaterial;

    public bool invisible {
        set {
            if (value) {
                visibleMaterial = targetRenderer.material;
                targetRenderer.material = invisibleMaterial;
            } else {
                // Turning visible before ever turning invisible leaves the material unchanged.
                if (visibleMaterial != null) {
                    targetRenderer.material = visibleMaterial;
                }
            }
        }
    }
}
