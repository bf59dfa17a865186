/*
 * Shows a count and plays a scale tween on its text each time the count is set, reusing one tween
 * that is built on the first set and killed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CronPanelController : MonoBehaviour
{
	public Text textCronCount;
	public float textCronCountTweenDuration = 0.3f;
	public float textCronCountTweenScale = 1.2f;
	public AnimationCurve textCronCountTweenCurve;
	Tween textCronCountTween;

	int _cronCount;
	public int cronCount
	{
		get { return _cronCount; }
		set
		{
			_cronCount = value;
			textCronCount.text = _cronCount.ToString();

			if (textCronCountTween != null)
			{
				// Completing first snaps any running play to its end before replaying; the tween
				// can be replayed because auto-kill is off.
				textCronCountTween.Complete();
				textCronCountTween.Restart();
			}
			else
			{
				textCronCount.transform.localScale = Vector3.one;
				textCronCountTween = textCronCount.transform.DOScale(textCronCountTweenScale, textCronCountTweenDuration)
													 .SetEase(textCronCountTweenCurve)
													 .SetAutoKill(false)
													 .SetUpdate(true);
			}
		}
	}

	void OnDestroy()
	{
		if (textCronCountTween != null)
			textCronCountTween.Kill();
	}
}
