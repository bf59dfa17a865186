using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All available game setting fields and their default valuse will be defined right here.
/// </summary>
public static class GameSettings {

    //Add all game setting field names here.
    public enum Field {
        MusicVolume,
        SoundVolume,
        Language,
        EnableCloudSync,
    }

    //Declare default value for each game setting field here.
    public readonly static Dictionary<Field, object> defaultValues;

    /// <summary>
    /// The boxed default is cast straight to T by GameSettingsManager.Get, so it must be exactly
    /// that type, e.g. MusicVolume as float. A field without an entry falls back to default(T).
    /// </summary>
    static GameSettings () {
        defaultValues = new Dictionary<Field, object>
        {
            {Field.MusicVolume, 0.2f},
            {Field.SoundVolume, 1f},
            {Field.Language, LocalizationManager.DefaultLanguage},
            {Field.EnableCloudSync, false},
        };
    }
}
