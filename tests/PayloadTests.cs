/*
 * Round-trips network payloads: each one is serialized, rebuilt from its bytes, and the copy
 * compared with the input. The asserted byte lengths fix each payload's size. Quantized fields are
 * checked within a tolerance, and values too big for a byte come back as their low byte.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PayloadTests
{
    [Fact]
    public void BytePayloadsRoundTripTheirLowByte()
    {
        // 300 keeps only its low byte: 300 − 256 = 44.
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
        // Level and ratio fit in 8 bytes.
        Assert.Equal(8, bytes.Length);
        Assert.Equal(3, copy.Level);
        Assert.Equal(0.75f, copy.Ratio);
    }

    [Fact]
    public void SyncStateSnapshotRoundTripsItsEntriesAndRevision()
    {
        var primary = new Dictionary<int, uint> { { 1, 10u }, { 2, 20u } };
        var secondary = new Dictionary<int, uint> { { 1, 11u }, { 2, 21u } };
        // Secondary is passed first to the constructor, and each map must still come back from its
        // own getter.
        byte[] bytes = new SyncStateSnapshot(secondary, primary, 5).Serialize();
        var copy = new SyncStateSnapshot(bytes);
        Assert.Equal(23, bytes.Length);
        Assert.Equal(primary, copy.GetPrimary());
        Assert.Equal(secondary, copy.GetSecondary());
        Assert.Equal(5, copy.GetRevision());
    }

    [Fact]
    public void MachineRotationRoundTripsToByteStepsAndWrapsItsSlot()
    {
        // Slot 258 comes back as 258 − 256 = 2, and both angles come back within one degree in 3
        // bytes.
        byte[] bytes = new MachineRotationData(258, 90f, -45f).Serialize();
        var copy = new MachineRotationData(bytes);
        Assert.Equal(3, bytes.Length);
        Assert.Equal(2, copy.SlotIndex);
        Assert.Equal(90f, copy.RotationX, 1f);
        Assert.Equal(-45f, copy.RotationY, 1f);
    }

    [Fact]
    public void TransformSnapshotRoundTripsQuantizedPositionAndRotation()
    {
        var rotation = Quaternion.Euler(10f, 200f, -30f);
        // Position and rotation come back within 0.1 in 13 bytes. State 300 comes back as 44, and
        // velocity is not carried, so it reads zero.
        byte[] bytes = new CompressedTransformSnapshot(new Vector3(12.5f, -3f, 400f), rotation, 300).Serialize();
        var copy = new CompressedTransformSnapshot(bytes);
        Assert.Equal(13, bytes.Length);
        Assert.True(Vector3.Distance(new Vector3(12.5f, -3f, 400f), copy.Position) < 0.1f);
        Assert.True(Quaternion.Angle(rotation, copy.Rotation) < 0.1f);
        Assert.Equal(44, copy.State);
        Assert.Equal(Vector3.zero, copy.Velocity);
    }

    [Fact]
    public void ShotDataPacketRoundTripsItsShot()
    {
        var shot = new ShotDataPacket();
        // Damage 120 fits; penetration 300 comes back as 44, and the tint's 128 survives.
        shot.Initialize(new Vector3(3f, 1.5f, -20f), new Vector3(0f, 0.6f, 0.8f), 120, 300, new Byte3(255, 128, 0));
        byte[] bytes = shot.Serialize();
        var copy = new ShotDataPacket(bytes);
        Assert.Equal(17, bytes.Length);
        Assert.True(Vector3.Distance(shot.origin, copy.origin) < 0.1f);
        Assert.True(Vector3.Distance(shot.direction, copy.direction) < 0.1f);
        Assert.Equal(120, copy.damage);
        Assert.Equal(44, copy.penetration);
        Assert.Equal(128, copy.tint.y);
    }
}
