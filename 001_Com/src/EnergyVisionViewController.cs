/*
 * Drives an energy-vision overlay. ToggleActive shows or hides the object, restarts its activation
 * animation and plays the matching sound. While the object is active, Update compares the selected
 * player's energy with lowEnergyThreshold on every frame and passes the result to the animator's
 * lowEnergy flag, through a property that touches the animator only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyVisionViewController : MonoBehaviour
{
    protected readonly int AnimState_Activate = Animator.StringToHash("Activate");
    protected readonly int AnimParam_LowEnergy = Animator.StringToHash("lowEnergy");
    public Animator animator;
    public AudioClip activateSound;        // optional
    public AudioClip deactivateSound;      // optional

    /// <summary>
    /// Energy strictly below this counts as low: with 2, an energy of 1.9 is low and an energy of 2
    /// is not.
    /// </summary>
    public float lowEnergyThreshold = 2f;

    protected bool _lowEnergy = false;
    public bool lowEnergy
    {
        get { return _lowEnergy; }
        protected set
        {
            // Skipping unchanged values keeps Update from calling SetBool on every frame.
            if (_lowEnergy != value)
            {
                _lowEnergy = value;
                animator.SetBool(AnimParam_LowEnergy, _lowEnergy);
            }
        }
    }

    public virtual void ToggleActive(bool active)
    {
        gameObject.SetActive(active);

        if (active)
        {
            lowEnergy = false;
            animator.Play(AnimState_Activate);
            // The property setter skips the animator when _lowEnergy was already false, so the
            // animator flag is also reset directly here after Play.
            animator.SetBool(AnimParam_LowEnergy, false);
        }

        AudioManager.PlaySoundOneShot(active ? activateSound : deactivateSound);
    }

    protected virtual void Update()
    {
        // Update low energy status
        var currentEnergy = Singleton<PlayerCharactersManager>.instance.selectedPlayer.energy;
        lowEnergy = (currentEnergy < lowEnergyThreshold);
    }
}
