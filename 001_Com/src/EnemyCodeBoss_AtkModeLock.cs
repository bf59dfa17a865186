using UnityEngine;
using Prime31.StateKit;

/// <summary>
/// Holds the boss until the lock attack has ended and the player is visible again.
/// </summary>
public class EnemyCodeBoss_AtkModeLock : SKState<EnemyCodeBoss>
{
    public bool isInvi = true;

    public override void begin()
    {
        base.begin();
    }

    public override void end()
    {
        base.end();
    }

    public override void update(float deltaTime)
    {
        // Read from the selected player every frame; none selected counts as invisible, as in Detect.
        PlayerEntity player = Singleton<PlayerCharactersManager>.instance.selectedPlayer;
        isInvi = player == null || player.invisible;

        if (!_context.isLockAttacking && !isInvi)
        {
            _context.ChangeStateDetect();
        }
    }
}
