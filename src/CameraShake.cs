using UnityEngine;

/// <summary>
/// Shakes its object: each frame of the shake it is moved off its rest position by up to the
/// magnitude, less as the shake runs out, and it is put back at the end.
/// </summary>
public class CameraShake : MonoBehaviour
{
    Vector3 _restPosition;
    float _duration;
    float _timeLeft;
    float _magnitude;

    public void StartShake(float duration, float magnitude)
    {
        if (_timeLeft <= 0f)
            _restPosition = transform.localPosition;
        _duration = duration;
        _timeLeft = duration;
        _magnitude = magnitude;
    }

    void Update()
    {
        if (_timeLeft <= 0f)
            return;
        _timeLeft -= Time.deltaTime;
        float reach = _timeLeft > 0f ? _magnitude * _timeLeft / _duration : 0f;
        transform.localPosition = _restPosition + new Vector3(Random.Range(-reach, reach), Random.Range(-reach, reach), Random.Range(-reach, reach));
    }
}
