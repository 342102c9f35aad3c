using System;

namespace Mothership
{
    /// <summary>
    /// Holds the player's two currency totals; when either changes, the listeners get both.
    /// </summary>
    public sealed class Wallet : IWallet
    {
        uint _softCurrency;
        uint _hardCurrency;
        Action<uint, uint> _listeners;

        public void AddWalletChangedListener(Action<uint, uint> listener)
        {
            _listeners += listener;
        }

        public void RemoveWalletChangedListener(Action<uint, uint> listener)
        {
            _listeners -= listener;
        }

        public void SetTotals(uint softCurrency, uint hardCurrency)
        {
            if (softCurrency == _softCurrency && hardCurrency == _hardCurrency)
                return;
            _softCurrency = softCurrency;
            _hardCurrency = hardCurrency;
            if (_listeners != null)
                _listeners(softCurrency, hardCurrency);
        }
    }
}
