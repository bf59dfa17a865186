/*
 * Base for a game mode screen, tagged with its mode; Back returns to mode selection.
 */
using UnityEngine;

public class GameModeViewController : UIViewController
{
    public GameMode gameMode;

    public virtual void Back()
    {
        GameModesPanelController.instance.ReturnToGameModesSelection();
    }
}
