/*
 * Checks the boss's melee and range points each frame; when either strictly exceeds its threshold
 * it is reset to zero and the matching attack state is entered.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_Normal : SKState<EnemyCodeBoss>
{
    public override void begin ()
    {
        base.begin();
    }

    public override void end()
    {
        base.end();
    }
    
    public override void update(float deltaTime)
    {
        if (_context.meleePoint > _context.meleePointThreshold)
        {
            _context.meleePoint = 0;
            _context.ChangeStateMelee();
        }

        if (_context.rangePoint > _context.rangePointThreshold)
        {
            _context.rangePoint = 0;
            _context.ChangeStateRange();
        }
    }
}
