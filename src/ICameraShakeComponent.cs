/// <summary>
/// The camera shake a weapon gives its owner on each shot.
/// </summary>
public interface ICameraShakeComponent
{
    CameraShake cameraShake { get; }
    float cameraShakeDuration { get; }
    float cameraShakeMagnitude { get; }
}
