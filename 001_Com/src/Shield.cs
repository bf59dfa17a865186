/*
 * Trigger volume that counts each projectile or grenade it touches as a yoyo shield block and
 * broadcasts that. It then removes projectiles and knocks grenades along its forward axis.
 */
using UnityEngine;

//blocks projectiles like bullets, grenades are pushed away in the forward direction of the shield.
public class Shield : MonoBehaviour {
    public float deflectForce = 10f;

    protected virtual void OnTriggerEnter(Collider otherCollider) {
        Entity otherEntity = otherCollider.GetComponent<Entity>();
        if (otherEntity != null) {
            // The game's only shield is the yoyo shield gadget's.
            if (otherEntity is Projectile || otherEntity is Grenade) {
                GameDataManager.gameData.gameStatistics.blockCount_YoyoShield += 1;
                Messenger.Broadcast(GameMessages.BlockWithYoyoShield);
            }
            if (otherEntity is Projectile) {
                otherEntity.Kill(true);
            }
            //grenade case for objects that are not a projectile that can be moved by objects
            else if (otherEntity is Grenade) {
                Rigidbody otherRigidbody = otherEntity.GetComponent<Rigidbody>();
                //ignore its current velocity before throwing
                otherRigidbody.velocity = Vector2.zero;
                otherRigidbody.AddForce(transform.forward * deflectForce, ForceMode.Impulse);
            }
        }
    }
}
