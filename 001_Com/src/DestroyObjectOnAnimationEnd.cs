using UnityEngine;

//destroy game object when the animation playing on it is finished
public class DestroyObjectOnAnimationEnd : MonoBehaviour {
	public Animation animationTarget;

	void Awake () {
		if (animationTarget == null) {
			animationTarget = GetComponent<Animation>();
		}
	}
	
	//check if animation is finished
	void Update () {
		// Checked every frame; an animation that never started also destroys the object on the
		// first Update.
		if (animationTarget.isPlaying == false) {
			Destroy (gameObject);
		}
	}
}
