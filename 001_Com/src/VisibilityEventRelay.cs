using System;
using UnityEngine;

//Helper class that sends the  become visible/invisible event of an object
public class VisibilityEventRelay : MonoBehaviour {
    /// <summary>
    /// Unity only sends the visibility messages when this object has a Renderer.
    /// </summary>
    public event Action<VisibilityEventRelay> BecameVisibleEvent;
    public event Action<VisibilityEventRelay> BecameInvisibleEvent;

    void OnBecameVisible() {
        if(BecameVisibleEvent != null)
            BecameVisibleEvent(this);
    }

    void OnBecameInvisible() {
        if(BecameInvisibleEvent != null)
            BecameInvisibleEvent(this);
    }
}
