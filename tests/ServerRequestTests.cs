using Xunit;

public class ServerRequestTests
{
    [Fact]
    public void ReasonBehavioursGiveBackTheCodeTheyHold()
    {
        var social = new OperationRequest("header", "body", 0);
        social.SetStoredValue((short)SocialReasonCode.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST);
        var chat = new ChatReasonInfo("header", "body", 0);
        chat.SetStoredValue((short)ChatReasonCode.STR_CHAT_REASON_FLOOD);

        Assert.Equal(SocialReasonCode.STR_SOCIAL_REASON_USER_DOES_NOT_EXIST, social.ResolveResult());
        Assert.Equal(ChatReasonCode.STR_CHAT_REASON_FLOOD, chat.GetReasonCode());
    }
}
