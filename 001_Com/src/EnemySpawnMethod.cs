/// <summary>
/// Ways an enemy can appear; Default is value 0.
/// </summary>
public enum EnemySpawnMethod {
    Default,
    Dropdown
}
