using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Sends known item balances and reads back soft and hard currency plus item amounts, also caching
/// them in GameDataStore.
/// </summary>
internal sealed class BalanceRequest : PhotonRequestBase<BalanceResponse>, IAnswerOnComplete<BalanceResponse>,
                                       IServiceRequest<Dictionary<uint, uint>>, IBalanceRequest, IServiceRequest {
    private Dictionary<uint, uint> balances;

    public BalanceRequest() : base(StringLookup.Get(1840040879), StringLookup.Get(1839997995), 0) {
    }

    protected override byte GetOperationCode() {
        return 64;
    }

    /// <summary>
    /// Copies the input, so later changes by the caller do not alter the request; Inject must run
    /// before the request is built.
    /// </summary>
    public void Inject(Dictionary<uint, uint> data) {
        balances = new Dictionary<uint, uint>(data);
    }

    public IServiceRequest SetAnswer(IServiceAnswer<BalanceResponse> answer) {
        this.answer = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        var request = new ExitGames.Client.Photon.OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        var items = new Dictionary<string, int>();
        foreach (var pair in balances) {
            // Keys go out as 8-digit lowercase hex, e.g. 255 becomes "000000ff"; values above
            // int.MaxValue make Convert.ToInt32 throw.
            items.Add(ToHexKey(pair.Key), Convert.ToInt32(pair.Value));
        }
        request.Parameters[72] = items;
        request.OperationCode = GetOperationCode();
        return request;
    }

    protected override BalanceResponse ParseResponse(OperationResponse response) {
        // Item keys coming back are parsed as base-16 strings, the inverse of ToHexKey.
        var items = response.Parameters[73] as Dictionary<string, int>;
        var softCurrency = Convert.ToInt64(response.Parameters[74]);
        var hardCurrency = Convert.ToInt64(response.Parameters[75]);
        var balance = new Balance();
        // Negative or oversized values from the server make these conversions throw before any
        // cache is written.
        balance.softCurrency = Convert.ToUInt32(softCurrency);
        balance.hardCurrency = Convert.ToUInt32(hardCurrency);
        // Currency cache is replaced outright, while the item cache is merged into, so items
        // absent from this answer keep their old amounts.
        GameDataStore.currencies = new uint[] { balance.softCurrency, balance.hardCurrency };
        if (GameDataStore.itemAmounts == null) {
            GameDataStore.itemAmounts = new Dictionary<uint, uint>();
        }
        var result = new Dictionary<uint, uint>();
        foreach (var pair in items) {
            var key = Convert.ToUInt32(pair.Key, 16);
            var value = Convert.ToUInt32(pair.Value);
            GameDataStore.itemAmounts[key] = value;
            result[key] = value;
        }
        return new BalanceResponse(new uint[] { balance.softCurrency, balance.hardCurrency },
                                   new Dictionary<uint, uint>(result));
    }

    private static string ToHexKey(uint value) {
        // Cast to long so the whole unsigned range prints as positive hex.
        return Convert.ToString((long)value, 16).PadLeft(8, '0');
    }
}
