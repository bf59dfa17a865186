/*
 * A stars-and-score pair, with stars starting at zero.
 */
using System;

[Serializable]
public class LevelResult {
    public int stars = 0;
    public int score;
}
