/*
 * Sets the playback time of the Animation's default clip, either fixed or random between timeMin
 * and timeMax, and samples it so the pose applies at once; runs at Start and optionally on every
 * enable.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationTimeModifier : MonoBehaviour {
	public float initialSampleTime;
	public bool random;
	public float timeMin;
	public float timeMax = 1f;
	public bool sampleTimeOnEnable;

	void OnEnable () {
		if (sampleTimeOnEnable) {
			SampleTime ();
		}
	}

	void Start () {
		SampleTime ();
	}

	private void SampleTime () {
		float sampleTime = initialSampleTime;
		if (random) {
			sampleTime = Random.Range (timeMin, timeMax);
		}
		// The clip's state is looked up by the clip name to set its time.
		GetComponent<Animation> () [ GetComponent<Animation> ().clip.name ].time = sampleTime;
		GetComponent<Animation> ().Sample ();
	}
}
