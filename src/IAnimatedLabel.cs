/*
 * Declares a label animation that returns an IEnumerator, Unity's coroutine form.
 */
using System.Collections;
using UnityEngine;

internal interface IAnimatedLabel
{
    IEnumerator AnimateLabel(GameObject target, UILabel label);
}
