/*
 * A door whose open state follows one or more Switches and writes its state back to them. Start
 * gives each switch a reference to this door and subscribes to its changes; each change runs
 * OnSwicthValueChanged, which decides from inverseSwitch and dependOnAllSwitches whether to open
 * or close. Setting isOpened echoes the state to every switch, inverted when inverseSwitch is set.
 * While it does so, a flag suppresses the resulting callbacks, so the write-back cannot re-enter
 * the decision logic.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Switch[] switches;
    public bool isOpenedInitially;
    public bool inverseSwitch;
    public bool updateSwitchOnStateChanged = true;
    public bool dependOnAllSwitches = true;

    protected bool _isOpened;
    /// <summary>
    /// True only while the setter writes to the switches, so their change callbacks are ignored.
    /// </summary>
    private bool ignoreSwitchValueChangedEvent;

    public virtual bool isOpened
    {
        get => _isOpened;
        set
        {
            _isOpened = value;

            // With updateSwitchOnStateChanged, every non-null switch is set to match the door;
            // under inverseSwitch, an open door shows its switches off.
            if (updateSwitchOnStateChanged)
            {
                // The flag is set before writing, because each isOn write may raise
                // ValueChangedEvent and call back into OnSwicthValueChanged.
                ignoreSwitchValueChangedEvent = true;

                if (switches != null && switches.Length > 0)
                {
                    for (int i = 0; i < switches.Length; i++)
                    {
                        if (switches[i] == null)
                        {
                            continue;
                        }

                        switches[i].isOn = inverseSwitch ? !isOpened : isOpened;
                    }
                }

                ignoreSwitchValueChangedEvent = false;
            }
        }
    }

    protected virtual void Start()
    {
        if (switches != null && switches.Length > 0)
        {
            for (int i = 0; i < switches.Length; i++)
            {
                if (switches[i] == null)
                {
                    continue;
                }

                Switch doorSwitch = switches[i];
                // doorSwitch is a fresh local on each iteration, so each lambda reports its own
                // switch and not the last one.
                doorSwitch.door = this;
                doorSwitch.ValueChangedEvent += (bool value) => { OnSwicthValueChanged(doorSwitch); };
            }
        }

        // Opening through the property also pushes the initial state out to the switches.
        if (isOpenedInitially)
        {
            isOpened = true;
        }
    }

    protected virtual void OnSwicthValueChanged(Switch targetSwitch)
    {
        if (ignoreSwitchValueChangedEvent)
        {
            return;
        }

        // With inverseSwitch, on means closed: a switch turning on can close an open door, and a
        // switch turning off can open a closed one.
        if (inverseSwitch)
        {
            if (isOpened && targetSwitch.isOn)
            {
                // Without dependOnAllSwitches, one switch turning on closes the door; otherwise
                // every non-null switch must be on.
                if (!dependOnAllSwitches)
                {
                    isOpened = false;
                }
                else
                {
                    bool closeTheDoor = true;

                    // Null switches are skipped, so they never block the change.
                    for (int i = 0; i < switches.Length; i++)
                    {
                        if (switches[i] == null)
                        {
                            continue;
                        }
                        
                        if (!switches[i].isOn)
                        {
                            closeTheDoor = false;
                            break;
                        }
                    }

                    if (closeTheDoor)
                    {
                        isOpened = false;
                    }
                }
            }
            else if (!isOpened && !targetSwitch.isOn)
            {
                // In this branch, dependOnAllSwitches opens the door as soon as one switch turns
                // off, while without it the door opens only when no non-null switch is still on.
                if (dependOnAllSwitches)
                {
                    isOpened = true;
                }
                else
                {
                    bool openTheDoor = true;

                    for (int i = 0; i < switches.Length; i++)
                    {
                        if (switches[i] == null)
                        {
                            continue;
                        }
                        
                        if (switches[i].isOn)
                        {
                            openTheDoor = false;
                            break;
                        }
                    }

                    if (openTheDoor)
                    {
                        isOpened = true;
                    }
                }
            }
        }
        else
        {
            // A switch turning on opens a closed door: at once without dependOnAllSwitches, or
            // with it only once every non-null switch is on.
            if (!isOpened && targetSwitch.isOn)
            {
                if (!dependOnAllSwitches)
                {
                    isOpened = true;
                }
                else
                {
                    bool openTheDoor = true;

                    for (int i = 0; i < switches.Length; i++)
                    {
                        if (switches[i] == null)
                        {
                            continue;
                        }
                        
                        if (!switches[i].isOn)
                        {
                            openTheDoor = false;
                            break;
                        }
                    }

                    if (openTheDoor)
                    {
                        isOpened = true;
                    }
                }
            }
            else if (isOpened && !targetSwitch.isOn)
            {
                // A switch turning off closes an open door: at once with dependOnAllSwitches, or
                // without it only when no switch is still on. For example, with two switches and
                // dependOnAllSwitches off, turning one off while the other stays on keeps the door
                // open.
                if (dependOnAllSwitches)
                {
                    isOpened = false;
                }
                else
                {
                    bool closeTheDoor = true;

                    for (int i = 0; i < switches.Length; i++)
                    {
                        if (switches[i] == null)
                        {
                            continue;
                        }

                        if (switches[i].isOn)
                        {
                            closeTheDoor = false;
                            break;
                        }
                    }

                    if (closeTheDoor)
                    {
                        isOpened = false;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// While the door is selected in the editor, draws a line from it to each assigned switch.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (switches != null && switches.Length > 0)
        {
            for (int i = 0; i < switches.Length; i++)
            {
                if (switches[i] == null)
                {
                    continue;
                }

                Gizmos.DrawLine(transform.position, switches[i].transform.position);
            }
        }
    }
}
