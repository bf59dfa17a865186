/*
 * Chooses a resting state in one update: Patrol when a patrol mover with a path exists, otherwise
 * Idle.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeDroid_Standby : SKState<EnemyCodeDroid>
{
    public override void update(float deltaTime)
    {
        if (_context.patrolMover != null &&
            _context.patrolMover.path != null)
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Patrol>();
        }
        else
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Idle>();
        }
    }
}
