/*
 * A trigger that reacts to any entity that is not the player and has a status effect controller.
 * It hurts the entity, stuns it if it is not already stunned, pushes it along the scratch's
 * forward direction, and plays a sound and a camera shake.
 */
using UnityEngine;

public class CatScratch : MonoBehaviour {
    public AudioClip hitSound;
    public CameraShakeBehaviour hitShaker;
    public float stunDuration = 2f;
    public float hitForce = 50f;

    void OnTriggerEnter(Collider otherCollider) {
        Entity otherEntity = otherCollider.GetComponent<Entity>();

        if(otherEntity != null && otherEntity.entityTag != EntityTag.Player && otherEntity.statusEffectController != null) {
            otherEntity.Hurt(null, otherEntity.transform.position);

            // An existing stun is left to run out rather than restarted, and only a fresh stun
            // counts toward the statistic.
            if(!otherEntity.statusEffectController.HasEffect<StunStatusEffect>()) {
                otherEntity.statusEffectController.Add<StunStatusEffect>(stunDuration);
                GameDataManager.gameData.gameStatistics.stunnedEnemyCount_PawStrike += 1;
                Messenger.Broadcast(GameMessages.StunEnemyWithPawStrike);
            }

            Vector3 force = transform.forward * hitForce;
            otherEntity.AddForce(force);

            if(hitSound != null)
                AudioManager.PlaySoundOneShot(hitSound);

            hitShaker.Shake();
        }
    }
}
