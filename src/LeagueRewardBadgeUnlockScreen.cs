using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The league badge reward window: shows the badge of the unlocked slot, and shrinks away before
/// it is hidden.
/// </summary>
public sealed class LeagueRewardBadgeUnlockScreen : MonoBehaviour
{
    public GameObject[] slotBadges;
    public float hideAnimationTime = 0.3f;

    public void Show(int slot)
    {
        for (int i = 0; i < slotBadges.Length; i++)
        {
            slotBadges[i].SetActive(i == slot);
        }
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// onHidden runs once the window has shrunk to nothing; the window stays shown until then.
    /// </summary>
    public void PlayHideAnimation(Action onHidden)
    {
        HOTween.To(transform, hideAnimationTime, new TweenParms().Prop("localScale", Vector3.zero));
        StartCoroutine(WaitForHideAnimation(onHidden));
    }

    IEnumerator WaitForHideAnimation(Action onHidden)
    {
        yield return new WaitForSeconds(hideAnimationTime);
        onHidden();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
