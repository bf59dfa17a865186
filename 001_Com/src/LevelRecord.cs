/*
 * Best stars and score for one completed level as kept in GameData; Clone returns a shallow copy
 * of the fields.
 */
using System;

[Serializable]
public class LevelRecord {
    public int level;
    public int stars;
    public int score;

    public LevelRecord() {
    }

    public LevelRecord(int level, int stars, int score) {
        this.level = level;
        this.stars = stars;
        this.score = score;
    }

    public LevelRecord Clone() {
        return base.MemberwiseClone() as LevelRecord;
    }
}
