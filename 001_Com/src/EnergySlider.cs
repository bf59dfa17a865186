/*
 * Maps a 0 to 1 energy value onto the slider's rangeMin to rangeMax span and can flash an
 * insufficient-energy image. The flash is one reusable fade tween, built on first use and
 * restarted afterwards; it runs on unscaled time and is killed and cleared when the component is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnergySlider : MonoBehaviour {

	public float rangeMin;
	public float rangeMax = 1;
	public Slider slider;
	public Image energyInsufficientIndicator;

	public float energyInsufficientIndicatorTweenDuration = 0.2f;
	public float energyInsufficientIndicatorTweenAlpha = 0.7f;

	Tween energyInsufficientIndicatorTween;

	void OnDisable()
	{
		if (energyInsufficientIndicatorTween != null)
		{
			energyInsufficientIndicatorTween.Kill();
			// A killed tween cannot restart, so the next display makes a new one.
			energyInsufficientIndicatorTween = null;
		}
	}

	public void SetValue(float value)
	{
		slider.value = MathHelper.Map(value, 0, 1, rangeMin, rangeMax);
	}

	public void DisplayEnergyInsufficientIndicator()
	{
		if (energyInsufficientIndicatorTween == null)
		{
			// Four yoyo loops play the fade forward and back twice.
			int animationCount = 4;
			energyInsufficientIndicatorTween = energyInsufficientIndicator.DOFade(energyInsufficientIndicatorTweenAlpha, energyInsufficientIndicatorTweenDuration)
																		  .SetUpdate(true)
																		  .SetAutoKill(false)
																		  .SetEase(Ease.Flash)
																		  .SetLoops(animationCount, LoopType.Yoyo)
																		  .OnPlay(() => {
																				// Each play shows the image and sets its alpha to 0;
																				// completion hides it again.
																				energyInsufficientIndicator.gameObject.SetActive(true);
																				Color color = energyInsufficientIndicator.color;
																				color.a = 0;
																				energyInsufficientIndicator.color = color;
																		  })
																		  .OnComplete(() => {
																				energyInsufficientIndicator.gameObject.SetActive(false);
																		  });
		}
		else
		{
			energyInsufficientIndicatorTween.Restart();
		}
	}
}
