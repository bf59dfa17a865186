using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Waits five seconds, or until hurt, before detection; leaving the state first cancels the wait.
/// </summary>
public class EnemyCodeBoss_Start : SKState<EnemyCodeBoss>
{
    public override void begin ()
    {
        base.begin();
        _context.Invoke("ChangeStateDetect", 5f);
    }

    public override void end ()
    {
        base.end();
        _context.CancelInvoke("ChangeStateDetect");
    }

    public override void update (float deltaTime)
    {
        if (_context.isHurt)
        {
            _context.ChangeStateDetect();
        }
    }
}
