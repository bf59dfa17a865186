/*
 * Level scene availability states; EnabledInBuild is value 0.
 */
using UnityEngine;

public enum LevelSceneLoadState {
    EnabledInBuild,
    BundleLoaded,
    BundleNotLoaded,
    BundleOutdated,
    SceneLoaded
}
