/// <summary>
/// Immutable snapshot of four unsigned counts, active and ready flags and a timestamp, all set once
/// by the constructor.
/// </summary>
struct SessionStats
{
	public readonly uint FirstCount;

	public readonly uint SecondCount;

	public readonly uint ThirdCount;

	public readonly uint FourthCount;

	public readonly bool IsActive;

	public readonly bool IsReady;

	public readonly double Timestamp;

	public SessionStats(uint firstCount, uint secondCount, uint thirdCount, uint fourthCount, bool isActive, bool isReady, double timestamp)
	{
		FirstCount = firstCount;
		SecondCount = secondCount;
		ThirdCount = thirdCount;
		FourthCount = fourthCount;
		IsActive = isActive;
		IsReady = isReady;
		Timestamp = timestamp;
	}
}
