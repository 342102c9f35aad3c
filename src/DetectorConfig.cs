/*
 * Holds a capacity, defaulting to 20, and a list of detector entries.
 */
using System.Collections.Generic;

sealed class DetectorConfig
{
	public int Capacity = 20;

	public List<DetectorEntry> Entries = new List<DetectorEntry>();
}
