/// <summary>
/// Identifies arenas; HexZone is the only member, with value 0.
/// </summary>
public enum ArenaId {
    HexZone
}
