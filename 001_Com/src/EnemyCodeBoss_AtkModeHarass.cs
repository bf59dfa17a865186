/*
 * Attack state whose begin and end only defer to the base class and whose update does nothing.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeBoss_AtkModeHarass : SKState<EnemyCodeBoss>
{
    public override void begin ()
    {
        base.begin();
    }

    public override void end ()
    {
        base.end();
    }

    public override void update (float deltaTime)
    {

    }
}
