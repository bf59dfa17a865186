/// <summary>
/// How a wave's enemies appear: Delay (value 0) or Sequential.
/// </summary>
public enum EnemyWaveAppearanceType {
    Delay, 
    Sequential
}
