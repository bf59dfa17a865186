/// <summary>
/// AllLevels is explicitly 1, so a zero default matches no member.
/// </summary>
public enum LeaderboardType {

    AllLevels = 1
}
