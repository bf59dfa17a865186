/*
 * Loads a scene by its build index through a public method that a UI click event can call.
 */
using UnityEngine;

public class LoadLevelOnClick : MonoBehaviour {
    public void LoadLevel(int level) {
        UnityEngine.SceneManagement.SceneManager.LoadScene(level);
    }
}
