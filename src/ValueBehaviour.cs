/*
 * Adds one short value that callers can read and overwrite to ServiceBehaviour; each constructor
 * passes its error details unchanged to the matching base constructor.
 */
using Svelto.ServiceLayer;

internal class ValueBehaviour : ServiceBehaviour {
	/// <summary>
	/// Holds zero until SetStoredValue runs, and any short is accepted.
	/// </summary>
	private short storedValue;
	public ValueBehaviour(string errorHeader, string errorBody) : base(errorHeader, errorBody) {
	}
	public ValueBehaviour(string errorHeader, string errorBody, int errorCode) : base(errorHeader, errorBody, errorCode) {
	}
	public ValueBehaviour(string errorHeader, string errorBody, string alternativeText, int errorCode) : base(errorHeader, errorBody, alternativeText, errorCode) {
	}
	public short GetStoredValue() {
		return storedValue;
	}
	public void SetStoredValue(short value) {
		storedValue = value;
	}
}
