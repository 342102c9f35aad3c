using System;
using UnityEngine;

/// <summary>
/// Smooths a velocity toward an input target, with the input capped at a maximum speed.
/// </summary>
sealed class VelocityDamper
{
    readonly float _gainVal;
    float _controlMaxSpeed; // Dont amplify values greater than this
    float _gainPerSecondVal;

    Vector3 _prevFrameInput;

    Action onfilterControlsFinished;

    public VelocityDamper(float controlSpeed, float gain, float time)
    {
        onfilterControlsFinished = onfilterControlsFinished_;
        
        _controlMaxSpeed = controlSpeed;
        // The gain is chosen so that about 1% of the gap remains after `time`. For example, with
        // time equal to gain it is 0.99/gain per second.
        _gainVal = (1-Mathf.Pow(0.01f, time/gain))/ gain;
        // Maximum change per second used when slowing down. It must be recomputed whenever the max
        // speed changes.
        _gainPerSecondVal = _controlMaxSpeed * _gainVal;
    }

    public void AddArrivedListener(Action callback)   
    { 
        onfilterControlsFinished += callback; 
    }

    public void RemoveArrivedListener(Action callback)
    {
        onfilterControlsFinished -= callback;
    }

    public float GetDampingRate() 
    {
        return _gainVal;
    }

    public void SetMaxSpeed(float speed)
    {
        _controlMaxSpeed = speed;
        _gainPerSecondVal = _controlMaxSpeed * _gainVal;
    }

    public float GetMaxSpeed()
    {
        return _controlMaxSpeed;
    }

    public void SetAnchor(Vector3 prevFrameInput)
    {
        _prevFrameInput = prevFrameInput;
    }

    public Vector3 ComputeSmoothedPosition(Vector3 input, Vector3 currSpeed, float deltaTime)
    {
        if (input.sqrMagnitude > currSpeed.sqrMagnitude) // More input than speed: speed up
        {
            if (input.sqrMagnitude > _controlMaxSpeed * _controlMaxSpeed) // Dont increase max control past this
            {
                input.Normalize();
                input *= _controlMaxSpeed;
            }
            Vector3 newInput = -( (currSpeed - input) * _gainVal);
            input = currSpeed + newInput * deltaTime;
        }
        else // Less input than speed: slow down
        {
            // Implied deceleration per second. deltaTime must be nonzero or this divides by zero.
            Vector3 k = (input - currSpeed)/deltaTime;

            //Test how much speed change per second is currently happening, 
            //inside the limit there is not clamping;
            if (k.sqrMagnitude > _gainPerSecondVal * _gainPerSecondVal)
            {
                if (k.sqrMagnitude > _controlMaxSpeed * _controlMaxSpeed)
                {
                    k.Normalize();
                    k *= _controlMaxSpeed;
                }
                else
                {
                    k.Normalize();
                    k *= _gainPerSecondVal;
                }
                input = currSpeed + k * deltaTime;
            }
        }

        // Check if the control value is small enough around the target to be considered over 
        if (currSpeed.sqrMagnitude < _controlMaxSpeed*0.01f * (_controlMaxSpeed*0.01f)) // Speeds Below 1% max speed slow down
        {
            if (((input - currSpeed).sqrMagnitude / (deltaTime * deltaTime)) < 50000 * 0.00061035156f)
            {
                // Listeners may be called on every frame the condition holds, not just once.
                onfilterControlsFinished();
            }
        }


        return input;
    }

    public Vector3 ComputeDampingVelocity(Vector3 currSpeed)
    {
        Vector3 differenceSpeed = currSpeed - _prevFrameInput;
        return -(differenceSpeed * _gainVal);
    }

    #region private members
    private static void onfilterControlsFinished_() { }
    #endregion
}
