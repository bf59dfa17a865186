/*
 * Provides a delta time that follows either scaled or unscaled time. An event is raised when the
 * mode is changed through the property.
 */
using System;
using UnityEngine;

public class TimeScaleController : MonoBehaviour {
    //Variables that are modified in the scene are showed
    public enum UpdateMode {
        Normal = 0,
        UnscaledTime = 1
    }

    /// <summary>
    /// Setting this field directly raises no event, while the updateMode property does.
    /// </summary>
    public UpdateMode _updateMode;

    public bool setDeltatImeToZeroWhenTimeScaleIsZero = true;

    public float deltaTime {
        get {
            if(updateMode == UpdateMode.UnscaledTime) {
                // Unscaled time keeps running while the game is paused, so this option lets a zero
                // time scale still stop the object.
                if(setDeltatImeToZeroWhenTimeScaleIsZero && Time.timeScale == 0f)
                    return 0f;

                return Time.unscaledDeltaTime;
            }
            
            return Time.deltaTime;
        }
    }

    public UpdateMode updateMode {
        get {
            return _updateMode;
        }
        set {
            _updateMode = value;

            if(UpdateModeChangedEvent != null)
                UpdateModeChangedEvent(_updateMode);
        }
    }

    public event Action<UpdateMode> UpdateModeChangedEvent;
}
