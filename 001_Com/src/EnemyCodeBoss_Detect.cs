/*
 * Chooses the boss's next state as soon as it is entered: the selected player becomes the target
 * unless none is selected or that player is invisible, and the boss then goes to Lock without a
 * target or to Normal with one.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_Detect : SKState<EnemyCodeBoss>
{
    public override void begin()
    {
        base.begin();

        Entity target = _context.currentTarget;
        target = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        target = (target == null) ? null : (target.invisible ? null : target);
        _context.currentTarget = target;

        if (target == null)
        {
            _context.ChangeStateLock();
        }
        else
        {
            _context.ChangeStateNormal();
        }
    }

    public override void end()
    {
        base.end();
    }

    public override void update (float deltaTime)
    {

    }
}
