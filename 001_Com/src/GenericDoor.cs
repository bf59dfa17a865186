/*
 * A Door that animates, activates listed objects and plays a sound when opened. It can instead
 * route opening through a door-open game event that targets it.
 */
using UnityEngine;

public class GenericDoor : Door {

  public Animator animator;
  public bool playDoorOpenEvent = true;
  public GameObject[] objectsToActivateOnOpened;
  public AudioClip openSound;

  private readonly int AnimParam_IsOpened = Animator.StringToHash("isOpened");

  private const string DoorOpenEventName = "GenericDoorOpenEvent";

  public override bool isOpened {
    get { return base.isOpened; }
    set {
      // Opening a closed door with playDoorOpenEvent set only plays the door-open event with this
      // door as target; the state is not changed here, unless the event cannot be played.
      if (playDoorOpenEvent && !isOpened && value && PlayDoorOpenEvent()) {
      } else {
        base.isOpened = value;
        PlayDoorAnimation();
        // Listed objects are only ever activated; closing the door leaves them active.
        if (isOpened && objectsToActivateOnOpened != null) {
          for (int i = 0; i < objectsToActivateOnOpened.Length; ++i) {
            objectsToActivateOnOpened[i].SetActive(true);
          }
        }
        if (isOpened && openSound != null) {
          AudioManager.PlaySoundAtPoint(openSound, transform.position);
        }
      }
    }
  }

  protected override void Start() {
    // Disables the event path during base.Start, so any initial isOpened assignment there applies
    // directly. The setting is restored afterwards.
    var tmp = playDoorOpenEvent;
    playDoorOpenEvent = false;
    base.Start();
    playDoorOpenEvent = tmp;
  }

  protected virtual void PlayDoorAnimation() {
    if (animator != null) {
      animator.SetBool(AnimParam_IsOpened, isOpened);
    }
  }

  private bool PlayDoorOpenEvent() {
    // Returns true when PlayEvent gives back an event object, and the initializer sets this door
    // as that event's target.
    return Singleton<GameEventManager>.instance.PlayEvent(DoorOpenEventName, eventObject => ((GenericDoorOpenEvent)eventObject).target = this) != null;
  }

}
