using UnityEngine;

/// <summary>
/// Default enemy, do additional works when enemy is killed
/// </summary>
public class Enemy : Entity, IHitable
{
    public EnemyId enemyId;
    /// <summary>
    /// Set false by the drop zone while an enemy descends so it cannot be hit mid-air.
    /// </summary>
    [SerializeField] bool _canHit = true;

    protected override void OnKilled()
    {
        base.OnKilled();

        // Every kill of an Enemy or subclass counts toward the game manager's total.
        Singleton<GameManager>.instance.IncreaseEnemyKillCount();
        Messenger.Broadcast<Enemy>(GameMessages.EnemyDestroyedByPlayer, this);
    }

    public bool canHit
    {
        get
        {
            return _canHit;
        }
        set
        {
            _canHit = value;
        }
    }

}
