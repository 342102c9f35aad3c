/*
 * Asks the server for the wallet balance and reads the reply into shared game data and a
 * WalletData answer. CreateMessage sends the request id set through Inject; HandleResponse reads
 * fields in a fixed order and leaves the answer in succeedCallback to be invoked later.
 */
using System;
using System.Collections.Generic;

using PlayerIOClient;
using Svelto.ServiceLayer;

using Simulation;

sealed class GetBalanceRequest : NetworkRequest, IServiceRequest<uint>, IGetBalanceRequest, IAnswerOnComplete<WalletData>
{
	public GetBalanceRequest() : base(StringLookup.Get(1839992910), StringLookup.Get(1839992934), 0)
	{
	}

	protected override Message CreateMessage()
	{
		Message message = Message.Create(StringLookup.Get(1839992945));
		message.Add(GetRequestId());
		return message;
	}

	protected override void HandleResponse(Message message)
	{
		Balance balance = new Balance();
		// The reply is read in sequence: soft and hard currency, two values, an item count, then
		// that many id and value pairs.
		uint index = 0u;
		balance.softCurrency = message.GetUInt(index++);
		balance.hardCurrency = message.GetUInt(index++);
		GameDataStore.currencies = new uint[]
		{
			balance.softCurrency,
			balance.hardCurrency
		};
		uint primaryValue = message.GetUInt(index++);
		uint secondaryValue = message.GetUInt(index++);
		Dictionary<uint, uint> items = new Dictionary<uint, uint>();
		uint itemCount = message.GetUInt(index++);
		for (int i = 0; i < itemCount; i++)
		{
			uint itemId = message.GetUInt(index++);
			uint itemValue = message.GetUInt(index++);
			items.Add(itemId, itemValue);
			// GameDataStore.itemIds keeps each id once across replies; a repeated id within one
			// reply makes items.Add throw.
			if (!GameDataStore.itemIds.Contains(itemId))
			{
				GameDataStore.itemIds.Add(itemId);
			}
		}
		GameDataStore.primaryValues = new uint[]
		{
			primaryValue
		};
		WalletData result = new WalletData(primaryValue, secondaryValue, items);
		// The answer is deferred into succeedCallback instead of being invoked while the message is
		// read.
		succeedCallback = () =>
		{
			IServiceAnswer<WalletData> answer = this.answer as IServiceAnswer<WalletData>;
			if (answer != null && answer.succeed != null)
				answer.succeed(result);
		};
	}

	public uint GetRequestId()
	{
		return _requestId;
	}

	void SetRequestId(uint requestId)
	{
		_requestId = requestId;
	}

	/// <summary>
	/// Sets the id that CreateMessage writes into the outgoing message.
	/// </summary>
	public void Inject(uint requestId)
	{
		SetRequestId(requestId);
	}

	public IServiceRequest SetAnswer(IServiceAnswer<WalletData> answer)
	{
		this.answer = answer;
		return this;
	}

	uint _requestId;
}
