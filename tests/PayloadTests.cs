using System.Collections.Generic;
using Xunit;

public class PayloadTests
{
    [Fact]
    public void BytePayloadsRoundTripTheirLowByte()
    {
        Assert.Equal(200, new ByteMessage(new ByteMessage(200).Serialize()).Value);
        Assert.Equal(44, new ByteMessage(new ByteMessage(300).Serialize()).Value);

        var message = new ByteValueMessage();
        message.SetByteValue(7);
        Assert.Equal(7, new ByteValueMessage(message.Serialize()).ByteValue);
    }

    [Fact]
    public void ChargePacketRoundTripsLevelAndRatio()
    {
        byte[] bytes = new ChargePacket(3, 0.75f).Serialize();
        var copy = new ChargePacket(bytes);
        Assert.Equal(8, bytes.Length);
        Assert.Equal(3, copy.Level);
        Assert.Equal(0.75f, copy.Ratio);
    }

    [Fact]
    public void SyncStateSnapshotRoundTripsItsEntriesAndRevision()
    {
        var primary = new Dictionary<int, uint> { { 1, 10u }, { 2, 20u } };
        var secondary = new Dictionary<int, uint> { { 1, 11u }, { 2, 21u } };
        byte[] bytes = new SyncStateSnapshot(secondary, primary, 5).Serialize();
        var copy = new SyncStateSnapshot(bytes);
        Assert.Equal(23, bytes.Length);
        Assert.Equal(primary, copy.GetPrimary());
        Assert.Equal(secondary, copy.GetSecondary());
        Assert.Equal(5, copy.GetRevision());
    }
}
