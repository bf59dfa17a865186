/*
 * Throws a hook from an origin toward a point and grabs the first hookable collider it touches.
 * ThrowHookAt detaches and shows the hook, and Update moves it each frame. The relayed trigger
 * event records the target and raises TargetHookedEvent. On arrival a hook with no target is
 * cancelled, but a hook holding a target stays out, parked at its destination, until CancelHook is
 * called; new throws are ignored meanwhile.
 */
using UnityEngine;

public class HookStringController : MonoBehaviour {

    public event System.Action TargetHookedEvent;

    public GameObject owner;
    public Transform origin;
    public Transform hook;
    public CollisionMessageRelay hookCollisionRelay;
    public LineRenderer line;
    public float hookSpeed = 10.0f;
    public float hookDistance = 10.0f;
    public float hookReachedDestinationDistance = 0.3f;

    private Vector3 hookDestination;
    
    public bool isHookThrownOut { get; private set; }

    public IHookable hookedTarget { get; private set; }
    public Transform hookedTargetTransform { get; private set; }

    void Start() {
        hookCollisionRelay.TriggerEnterEvent += OnHookTriggerEnter;
    }

	void Update() {
        if(isHookThrownOut) {
            Vector3 direction = hookDestination - hook.position;

            // Squared distances avoid a square root: the default 0.3 threshold compares against
            // 0.09.
            if(direction.sqrMagnitude < Mathf.Pow(hookReachedDestinationDistance, 2.0f)) {
                hook.position = hookDestination;
                OnHookReachedDestination();
            } else {
                // Moves hookSpeed units per second along the remaining direction, scaled by
                // GameTime.deltaTime.
                hook.position += direction.normalized * hookSpeed * GameTime.deltaTime;
            }
        }
    }

    public void ThrowHook(Vector3 direction) {
        // e.g. direction (3,0,4) normalizes to (0.6,0,0.8); with hookDistance 10 the destination
        // is origin + (6,0,8).
        Vector3 destination = origin.position + direction.normalized * hookDistance;
        ThrowHookAt(destination);
    }

    public void ThrowHookAt(Vector3 destination) {
        if(isHookThrownOut) {
            return;
        }

        isHookThrownOut = true;
        hookDestination = destination;
        hook.position = origin.position;
        // Unparenting makes the hook travel in world space, unaffected by the owner's movement.
        hook.SetParent(null);
        hook.gameObject.SetActive(true);
    }

    public void CancelHook() {
        isHookThrownOut = false;
        hookedTarget = null;
        hookedTargetTransform = null;
        hook.gameObject.SetActive(false);
    }

    bool HasHookedTarget() {
        // A target that has been deactivated counts as not hooked, so a new target can be grabbed.
        return (hookedTargetTransform != null) && hookedTargetTransform.gameObject.activeInHierarchy;
    }

    void OnHookReachedDestination() {
        if(!HasHookedTarget()) {
            CancelHook();
        }
    }

    void OnHookTriggerEnter(CollisionMessageRelay sender, Collider otherCollider) {
        if(HasHookedTarget()) {
            return;
        }

        if(otherCollider.gameObject == owner) {
            return;
        }

        IHookable hookableTarget = otherCollider.GetComponent<IHookable>();

        if(hookableTarget != null) {
            if(hookableTarget.isHookable) {
                hookedTarget = hookableTarget;
                hookedTargetTransform = otherCollider.transform;
                OnTargetHooked();
            }
        }
    }

    void OnTargetHooked() {
        if(TargetHookedEvent != null) {
            TargetHookedEvent();
        }
    }
}
