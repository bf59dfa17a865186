using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Leaving this state requests Detect from inside end.
/// </summary>
public class EnemyCodeBoss_AtkModeMelee : SKState<EnemyCodeBoss>
{
    public override void begin ()
    {
        base.begin();
    }

    public override void end ()
    {
        base.end();
        _context.ChangeStateDetect();
    }

    public override void update (float deltaTime)
    {

    }
}
