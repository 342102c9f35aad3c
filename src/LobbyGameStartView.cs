using UnityEngine;

/// <summary>
/// The lobby's game start countdown: shows the seconds left, rounded up.
/// </summary>
internal sealed class LobbyGameStartView : MonoBehaviour
{
    [SerializeField]
    UILabel timerLabel;

    public void SetTimer(float seconds)
    {
        timerLabel.text = Mathf.CeilToInt(seconds).ToString();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
