using System;

/// <summary>
/// Track each player mission state
/// </summary>
[System.Serializable]
public class MissionRecord
{
    public string id;
    public float progress;
    public bool isCompleted;

    /// <summary>
    /// Declaring the id constructor would otherwise remove this parameterless one.
    /// </summary>
    public MissionRecord()
    {

    }

    public MissionRecord(string id)
    {
        this.id = id;
    }
}
