/*
 * Plays the press clip on a target Animation while the ColliderButton is Down or HeldDown, and
 * cross-fades to the normal clip otherwise, checking every frame.
 */
using UnityEngine;

public class ButtonAnimationModifier : MonoBehaviour
{
	public ColliderButton button;
	public Animation targetAnimation;
	public AnimationClip buttonDownClip;
	public AnimationClip buttonNormalClip;
	
	void Start()
	{
        if (button == null)
        {
            button = GetComponent<ColliderButton>();
        }
	}
	
	void Update()
	{
        if (button.buttonState == ButtonState.Down || button.buttonState == ButtonState.HeldDown)
        {
            // This guard keeps the press clip from restarting every frame while the button is
            // held.
            if (!targetAnimation.IsPlaying(buttonDownClip.name))
            {
                targetAnimation.Play(buttonDownClip.name);
            }
        }
        else
        {
            targetAnimation.CrossFade(buttonNormalClip.name);
        }
    }
}
