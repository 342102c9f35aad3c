using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a spawn effect sized to the machine, then reports that it has ended and switches itself
/// off.
/// </summary>
public class SpawnEffectController : MonoBehaviour
{
    /// <summary>
    /// How long the effect plays, in seconds.
    /// </summary>
    public float duration = 2f;

    public void StartSpawnEffect(float size, Action onComplete)
    {
        transform.localScale = Vector3.one * size;
        StartCoroutine(PlayEffect(onComplete));
    }

    IEnumerator PlayEffect(Action onComplete)
    {
        yield return new WaitForSeconds(duration);
        onComplete();
        gameObject.SetActive(false);
    }
}
