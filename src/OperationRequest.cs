/// <summary>
/// Passes an id, name and number to its base and returns the base's stored value cast to
/// SocialReasonCode.
/// </summary>
internal sealed class OperationRequest : ValueBehaviour
{
	public OperationRequest(string id, string name, int value) : base(id, name, value)
	{
	}

	public SocialReasonCode ResolveResult()
	{
		return (SocialReasonCode)GetStoredValue();
	}
}
