using Svelto.ServiceLayer;

internal class ValueBehaviour : ServiceBehaviour {
	/// <summary>
	/// Reads as zero until SetStoredValue runs; only the short range, -32768 to 32767, fits.
	/// </summary>
	private short storedValue;
	public ValueBehaviour(string first, string second) : base(first, second) {
	}
	public ValueBehaviour(string first, string second, int third) : base(first, second, third) {
	}
	public ValueBehaviour(string first, string second, string third, int fourth) : base(first, second, third, fourth) {
	}
	public short GetStoredValue() {
		return storedValue;
	}
	public void SetStoredValue(short value) {
		storedValue = value;
	}
}
