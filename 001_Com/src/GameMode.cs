/// <summary>
/// Play modes; StoryMode is value 0, the default of unset fields.
/// </summary>
public enum GameMode {
    StoryMode,
    ArenaMode,
    Custom
}
