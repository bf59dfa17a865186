/*
 * Runs the win screen. On activation it plays the win music once, then switches to looping
 * background music after the clip's length. When the view is ready it opens the level result view,
 * and closing that view also closes this one.
 */
using System.Collections;
using UnityEngine;

public class GameWinViewController : UIViewController
{
    public LevelResultViewController levelResultViewController;
    
    public AudioClip music;
    public AudioClip backgroundMusic;

    // Use this for initialization
    void Start()
    {
        // Subscribing Close means that dismissing the results closes the win screen too.
        levelResultViewController.ViewClosedEvent += this.Close;
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        // Change the background music
        AudioManager.CrossFadeMusic(music, 0.5f);
        AudioManager.ToggleMusicLoop(false);
        StartCoroutine(DelayPlayBackgroundMusic());
    }

    private IEnumerator DelayPlayBackgroundMusic()
    {
        // A realtime wait still passes when the time scale is zero; the crossfade starts after the
        // full win clip.
        yield return new WaitForSecondsRealtime(music.length);
        AudioManager.CrossFadeMusic(backgroundMusic, 0.5f);
        AudioManager.ToggleMusicLoop(true);
    }

    protected override void OnViewReady()
    {
        base.OnViewReady();
        // Win! Mission completed.
        levelResultViewController.Show();
    }
}
