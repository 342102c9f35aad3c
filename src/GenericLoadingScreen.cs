using UnityEngine;

/// <summary>
/// The loading screen: shows the text of the current step while its object is active.
/// </summary>
public sealed class GenericLoadingScreen : MonoBehaviour
{
    public string text { get; set; }
}
