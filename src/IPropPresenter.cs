/*
 * Repeats IPropActivatorHost's state, flag and bind members. It adds Open, Close and add/remove
 * pairs for callbacks that take two Vector3 values.
 */
using Mothership;
using System;
using UnityEngine;

internal interface IPropPresenter
{
    void AddVectorListener(Action<Vector3, Vector3> listener);
    void RemoveVectorListener(Action<Vector3, Vector3> listener);
    bool IsActive();
    MenuTransitionResult GetState();
    bool IsBusy();
    void SetFlag(bool flag);
    void Bind(MothershipPropActivator activator);
    void Open();
    void Close();
}
