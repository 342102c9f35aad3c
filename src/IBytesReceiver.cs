/// <summary>
/// Accepts a whole byte array in a single ReceiveBytes call.
/// </summary>
internal interface IBytesReceiver
{
    void ReceiveBytes(byte[] data);
}
