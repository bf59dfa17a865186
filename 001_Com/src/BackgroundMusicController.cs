using UnityEngine;

/// <summary>
/// Plays the scene's music when the scene starts; an event may change the clip, and a revival
/// fades it back in.
/// </summary>
public class BackgroundMusicController : MonoBehaviour
{
	public AudioClip musicClip;

	void Start()
	{
		AudioManager.CrossFadeMusic(musicClip, 1);
	}
}
