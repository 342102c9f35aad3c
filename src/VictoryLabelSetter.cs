/*
 * Puts a caller's string into a serialized UI label.
 */
using UnityEngine;

public class VictoryLabelSetter : MonoBehaviour
{
	[SerializeField]
	private UILabel victoryLabel;

	public void SetVictoryLabel(string victoryLabel)
	{
		this.victoryLabel.text = victoryLabel;
	}
}
