using Svelto.ServiceLayer;

/// <summary>
/// Asks for the colour map of a cloud and slot.
/// </summary>
internal interface IColorMapRequest : IServiceRequest<ColorMapParams>, IAnswerOnComplete<byte[]>
{
}
