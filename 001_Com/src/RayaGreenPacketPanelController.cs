/*
 * Shows collected packets against the level total as "collected/total", rewriting the label on
 * every set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RayaGreenPacketPanelController : Singleton<RayaGreenPacketPanelController>
{
    public Text textGreenPacketCount;

    private int _greenPacketCount;

    public int greenPacketCount
    {
        get
        {
            return _greenPacketCount;
        }
        set
        {
            _greenPacketCount = value;
            textGreenPacketCount.text = string.Format("{0}/{1}", _greenPacketCount, RayaLevelManager.instance.totalGreenPacketCount);
        }
    }

    /// <summary>
    /// Resets to 0 after a fixed-update wait, so the label reads 0/total using the total known at
    /// that point.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForFixedUpdate();

        greenPacketCount = 0;
    }
}
