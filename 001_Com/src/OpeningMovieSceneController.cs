/*
 * Stops the music and plays moviePath full screen, cancellable by input. One second later it loads
 * the scene for level 1.
 */
using System.Collections;
using UnityEngine;

public class OpeningMovieSceneController : MonoBehaviour {
    public string moviePath = "EJEN ALI - KECEMASAN.mp4";

    IEnumerator Start() {
        AudioManager.StopMusic();
        Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.CancelOnInput);
        // The scene change waits one second after the movie call returns.
        yield return new WaitForSeconds(1f);
        int sceneIndex = LevelInfoManager.GetLevelSceneIndex(1);
        // The level's scene index is mapped to a scene name through the project's scene list.
        string sceneName = ProjectConstants.Scenes.AllScenes[sceneIndex];
        GameSceneManager.GoToScene(sceneName, false);
    }
}
