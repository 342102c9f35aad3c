/// <summary>
/// The kind of value a TypedLink holds, stored as a short.
/// </summary>
internal enum Component : short
{
}
