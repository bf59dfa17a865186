/*
 * Sets the playhead of the default Animation clip to a fixed or random time and samples it so the
 * pose shows at once, in Start and, if enabled, on every enable.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationTimeModifier : MonoBehaviour
{
	public float initialSampleTime;
	public bool sampleTimeOnEnable;

	public bool random;
	public float timeMin;
	public float timeMax = 1.0f;

	private void OnEnable()
	{
		// On first activation OnEnable runs before Start, so the clip is sampled twice.
		if (sampleTimeOnEnable)
		{
			SampleTime();
		}
	}

	private void Start()
	{
		SampleTime();
	}

	private void SampleTime()
	{
		float sampleTime = initialSampleTime;
		
		if (random)
			sampleTime = Random.Range(timeMin, timeMax);

		GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = sampleTime;
		GetComponent<Animation>().Sample();
	}
}
