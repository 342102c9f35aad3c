/*
 * Declares a provider that hands out a Unity Transform.
 */
using UnityEngine;

internal interface ITransformProvider
{
    Transform GetTransform();
}
