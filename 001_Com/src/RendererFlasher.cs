/*
 * Flashes a set of renderers by tweening the alpha of each material's _FlashColor to full with
 * DOTween, using yoyo loops. Renderers can be gathered from the target's children through the
 * context menu, cleared, or added one at a time.
 */
using DG.Tweening;
using UnityEngine;

public class RendererFlasher : ObjectFlasher {
    public GameObject target;
    public Renderer[] renderers;

    [ContextMenu("Assign Renderers")]
    void AssignRenderers() {
        if(target == null)
            return;

        renderers = target.GetComponentsInChildren<Renderer>(true);
    }

    public void ClearRenderers() {
        renderers = new Renderer[0];
    }

    public void AddRenderer(Renderer renderer) {
        // Growing by one keeps the existing renderers, and a null array becomes a new one-element
        // array.
        System.Array.Resize(ref renderers, renderers == null ? 1 : renderers.Length + 1);
        renderers[renderers.Length - 1] = renderer;
    }

    public override void Flash(float duration) {
        if(renderers == null || renderers.Length == 0)
            return;

        for(int i = 0; i < renderers.Length; i++) {
            for(int j = 0; j < renderers[i].materials.Length; j++) {
                Material material = renderers[i].materials[j];
                // Any tween still running on this material is completed first, so a new flash
                // starts from a settled colour.
                DOTween.Complete(material, false);

                if(material.HasProperty("_FlashColor")) {
                    Color color = material.GetColor("_FlashColor");
                    color.a = 1f;
                    // With the default 2 yoyo loops, the alpha rises to full and then returns to
                    // where it started.
                    material.DOColor(color, "_FlashColor", duration).SetEase(Ease.Flash).SetLoops(loops, LoopType.Yoyo);
                }
            }
        }
    }
}
