/// <summary>
/// What the arena scene is entered with: set by the entrance dialog just before the scene "Arena"
/// is loaded, and kept across the scene change in a static instance.
/// </summary>
public class ArenaLevelDataManager
{
    public static ArenaLevelDataManager instance { get; private set; }

    public ArenaId arenaId;
    public CharacterId characterId;

    public static void SetEntranceInfo(ArenaId arenaId, CharacterId characterId)
    {
        instance = new ArenaLevelDataManager();
        instance.arenaId = arenaId;
        instance.characterId = characterId;
    }
}
