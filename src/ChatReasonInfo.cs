internal sealed class ChatReasonInfo : ValueBehaviour {
    public ChatReasonInfo(string stringField1, string stringField2, int intField1) : base(stringField1, stringField2, intField1) {
    }
    public ChatReasonCode GetReasonCode() {
        // Unchecked cast: stored values with no ChatReasonCode member pass through unchanged.
        return (ChatReasonCode)GetStoredValue();
    }
}
