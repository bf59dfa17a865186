/*
 * Adds a selected state to ColliderButton: every Down event, after the base ButtonDownEvent, flips
 * isSelected and then raises ButtonToggleEvent. ButtonSelectedStateChangedEvent fires from the
 * isSelected setter only when the value really changes, so it also fires for changes made from
 * outside, and on a press it runs before ButtonToggleEvent.
 */
using UnityEngine;

public class ColliderToggleButton : ColliderButton
{
    public delegate void ToggleButtonEventHandler(ColliderToggleButton sender);

    public event ToggleButtonEventHandler ButtonToggleEvent;
    public event ToggleButtonEventHandler ButtonSelectedStateChangedEvent;

    private bool _isSelected = false;

    public virtual bool isSelected
    {
        get
        {
            return _isSelected;
        }

        set
        {
            if (_isSelected != value)
            {
                _isSelected = value;
                RaiseButtonSelectedStateChangedEvent();
            }
        }
    }

    protected override void InvokeButtonEvent()
    {
        base.InvokeButtonEvent();

        if (buttonState == ButtonState.Down)
        {
            isSelected = !isSelected;
            RaiseButtonToggleEvent();
        }
    }

    private void RaiseButtonToggleEvent()
    {
        if (ButtonToggleEvent != null)
        {
            ButtonToggleEvent(this);
        }
    }

    private void RaiseButtonSelectedStateChangedEvent()
    {
        if (ButtonSelectedStateChangedEvent != null)
        {
            ButtonSelectedStateChangedEvent(this);
        }
    }
}
