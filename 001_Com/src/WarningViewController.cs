/*
 * On activation, fades the background alpha to 0 and back in an endless loop. Deactivation stops
 * the tween and restores the saved color.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WarningViewController : UIViewController {
	public Image background;
	
	private Tween fadeTween;
	private Color originalBackgroundColor;
	public float fadeDuration = 0.3f;
	
	protected override void ActivateView() {
		base.ActivateView();
		// The color is saved before the tween starts, so the restore gets the unfaded color.
		originalBackgroundColor = background.color;
		// A loop count of -1 repeats forever, and Yoyo alternates between fading out and fading
		// back in.
		fadeTween = background.DOFade(0f, fadeDuration).SetLoops(-1, LoopType.Yoyo);
	}
	
	protected override void DeactivateView() {
		base.DeactivateView();
		
		// kill active tween if the view is closed before its determined state
		if(fadeTween != null) {
			fadeTween.Kill();
			background.color = originalBackgroundColor;
		}
	}
}
