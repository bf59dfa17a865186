/*
 * An interactable terminal that turns its Switch on when used and can only be used while that
 * switch is off. Its screens follow the switch through ValueChangedEvent. With autoTurnOff, Update
 * turns the switch back off once more than autoTurnOffTime seconds have passed since it last
 * turned on.
 */
using UnityEngine;

public class DoorTerminal : GenericInterctableObject
{
    public Switch doorSwitch;
    public GameObject screenOn;
    public GameObject screenOff;
    public bool autoTurnOff;
    public float autoTurnOffTime = 1.0f;

    float onTime;

    private void Start()
    {
        doorSwitch.ValueChangedEvent += OnSwitchValueChanged;
    }

    public override bool CanInteract(InteractableObjectHandler handler)
    {
        return !doorSwitch.isOn;
    }

    public override void OnInteractionButtonDown()
    {
        base.OnInteractionButtonDown();

        if (!doorSwitch.isOn)
        {
            doorSwitch.isOn = true;
        }
    }

    private void UpdateControlPanel()
    {
        screenOn.SetActive(doorSwitch.isOn);
        screenOff.SetActive(!doorSwitch.isOn);
    }

    private void Update()
    {
        if (autoTurnOff && doorSwitch.isOn && Time.time - onTime > autoTurnOffTime)
        {
            doorSwitch.isOn = false;
        }
    }

    private void OnSwitchValueChanged(bool isOn)
    {
        if (isOn)
        {
            // Only turning on stamps the time that Update measures the auto turn-off against.
            onTime = Time.time;
        }

        UpdateControlPanel();
    }
}
