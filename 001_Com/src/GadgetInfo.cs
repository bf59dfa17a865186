/*
 * Serializable data linking a gadget id and name to a character and its upgrade data.
 */
using UnityEngine;

[System.Serializable]
public class GadgetInfo
{
    public GadgetId id;
    public string name;

    public CharacterId characterId;
    public UpgradeInfo upgradeInfo;
}
