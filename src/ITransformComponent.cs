using UnityEngine;

/// <summary>
/// The transform of the entity's object.
/// </summary>
public interface ITransformComponent
{
    Transform T { get; }
}
