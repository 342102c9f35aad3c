using Svelto.ServiceLayer;

/// <summary>
/// Asks for the wallet of a request id.
/// </summary>
internal interface IGetBalanceRequest : IServiceRequest<uint>, IAnswerOnComplete<WalletData>
{
}
