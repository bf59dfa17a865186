using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Leaving this state requests Detect from inside end, for the next frame: this state is still current
/// there, so an immediate request would end it again.
/// </summary>
public class EnemyCodeBoss_AtkModeRange : SKState<EnemyCodeBoss>
{
    public override void begin ()
    {
        base.begin();
    }

    public override void end ()
    {
        base.end();
        _context.Invoke("ChangeStateDetect", 0f);
    }

    public override void update (float deltaTime)
    {

    }
}
