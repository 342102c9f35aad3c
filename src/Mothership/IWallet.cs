using System;

namespace Mothership
{
    /// <summary>
    /// The player's two currencies; listeners get both totals whenever either changes.
    /// </summary>
    public interface IWallet
    {
        void AddWalletChangedListener(Action<uint, uint> listener);
        void RemoveWalletChangedListener(Action<uint, uint> listener);
    }
}
