using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One team's list in the lobby: a label per player under this object, in the order they were
/// added.
/// </summary>
public sealed class LobbyTeamList : MonoBehaviour
{
    readonly Dictionary<int, UILabel> _labels = new Dictionary<int, UILabel>();

    internal void AddPlayer(ConfigEntry player, string name, int shipIndex, int shipCount)
    {
        UILabel label = new GameObject(name).AddComponent<UILabel>();
        label.transform.parent = transform;
        label.text = name;
        _labels[player.id] = label;
    }

    internal void SetPlayerColour(int playerId, Color colour, bool isWaitingPlayer, bool isMe)
    {
        _labels[playerId].color = colour;
    }
}
