/// <summary>
/// Passes an error header, body and code to the base class, and reads the stored value back as a
/// ChatReasonCode.
/// </summary>
internal sealed class ChatReasonInfo : ValueBehaviour {
    public ChatReasonInfo(string errorHeader, string errorBody, int errorCode) : base(errorHeader, errorBody, errorCode) {
    }
    public ChatReasonCode GetReasonCode() {
        return (ChatReasonCode)GetStoredValue();
    }
}
