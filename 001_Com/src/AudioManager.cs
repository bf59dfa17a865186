using System.Collections;
using UnityEngine;

/// <summary>
/// Plays music and sounds on two AudioSources of one object kept across scenes; an
/// AudioSettingsBinder on each keeps its volume on the MusicVolume or SoundVolume setting.
/// </summary>
public static class AudioManager
{
	private static AudioSource musicSource;
	private static AudioSource soundSource;

	private static void Initialize()
	{
		if (musicSource != null) return;

		// Built inactive so each binder wakes up with its target already set.
		var audioObject = new GameObject("AudioManager");
		audioObject.SetActive(false);
		Object.DontDestroyOnLoad(audioObject);
		musicSource = AddSource(audioObject, GameSettings.Field.MusicVolume);
		musicSource.loop = true;
		soundSource = AddSource(audioObject, GameSettings.Field.SoundVolume);
		audioObject.SetActive(true);
	}

	private static AudioSource AddSource(GameObject audioObject, GameSettings.Field volumeField)
	{
		var source = audioObject.AddComponent<AudioSource>();
		var binder = audioObject.AddComponent<AudioSettingsBinder>();
		binder.target = source;
		binder.volumeField = volumeField;
		return source;
	}

	public static void PlaySoundOneShot(AudioClip clip)
	{
		if (clip == null) return;
		Initialize();
		soundSource.PlayOneShot(clip);
	}

	public static void PlaySoundAtPoint(AudioClip clip, Vector3 position)
	{
		if (clip == null) return;
		Initialize();
		AudioSource.PlayClipAtPoint(clip, position, soundSource.volume);
	}

	/// <summary>
	/// Fades the music out over half the duration, switches to the clip and fades back in.
	/// </summary>
	public static void CrossFadeMusic(AudioClip clip, float duration)
	{
		Initialize();
		var runner = musicSource.GetComponent<AudioSettingsBinder>();
		runner.StopAllCoroutines();
		runner.StartCoroutine(CrossFading(clip, duration / 2f));
	}

	private static IEnumerator CrossFading(AudioClip clip, float halfDuration)
	{
		float volume = GameSettingsManager.Get<float>(GameSettings.Field.MusicVolume);
		float startVolume = musicSource.volume;
		for (float t = 0f; t < halfDuration && musicSource.isPlaying; t += Time.unscaledDeltaTime)
		{
			musicSource.volume = Mathf.Lerp(startVolume, 0f, t / halfDuration);
			yield return null;
		}
		musicSource.clip = clip;
		musicSource.Play();
		for (float t = 0f; t < halfDuration; t += Time.unscaledDeltaTime)
		{
			musicSource.volume = Mathf.Lerp(0f, volume, t / halfDuration);
			yield return null;
		}
		musicSource.volume = volume;
	}

	public static void ToggleMusicLoop(bool loop)
	{
		Initialize();
		musicSource.loop = loop;
	}

	public static void StopMusic()
	{
		if (musicSource == null) return;
		musicSource.GetComponent<AudioSettingsBinder>().StopAllCoroutines();
		musicSource.Stop();
	}
}
