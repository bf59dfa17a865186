/*
 * Sets the round label to the one-based current round, e.g. index 0 shows "Round 1", then shows
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaRoundIntroPanelController : UIViewController {
    public Text textRound;
    public string textRoundFormat = "Round {0}";

    public override void Show() {
        int currentRound = ArenaLevelManager.instance.currentRoundIndex + 1;
        textRound.text = string.Format(textRoundFormat, currentRound);

        base.Show();
    }
}
