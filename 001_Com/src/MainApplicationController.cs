/*
 * Initializes the FB SDK when this component starts.
 */
using UnityEngine;
using Facebook.Unity;

public class MainApplicationController : MonoBehaviour
{
    public const bool IsDebug = false;

    void Start()
    {
        FB.Init();
    }
}
