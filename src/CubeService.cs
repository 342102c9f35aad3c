using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The player's cube counts per type, loaded from the inventory that the balance request answers
/// (item amounts by item id). Each count that changes goes to the count listeners, then to the
/// changed listeners. Nothing in the program reserves cubes, so a whole count is available.
/// </summary>
internal sealed class CubeService : ICubeService
{
    readonly Dictionary<CubeTypeID, uint> _counts = new Dictionary<CubeTypeID, uint>();
    Action<CubeTypeID, uint> _countChanged;
    Action _changed;
    Action _loaded;
    bool _isLoaded;

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

    public void AddCountChangedListener(Action<CubeTypeID, uint> listener)
    {
        _countChanged += listener;
    }

    public void RemoveCountChangedListener(Action<CubeTypeID, uint> listener)
    {
        _countChanged -= listener;
    }

    public uint GetCount(CubeTypeID cubeType)
    {
        uint count;
        return cubeType != null && _counts.TryGetValue(cubeType, out count) ? count : 0u;
    }

    public uint GetAvailable(CubeTypeID cubeType)
    {
        return GetCount(cubeType) - GetReserved(cubeType);
    }

    public uint GetReserved(CubeTypeID cubeType)
    {
        return 0u;
    }

    public void AddChangedListener(Action listener)
    {
        _changed += listener;
    }

    public void RemoveChangedListener(Action listener)
    {
        _changed -= listener;
    }

    public void Add(CubeTypeID cubeType, uint amount)
    {
        SetCount(cubeType, GetCount(cubeType) + amount);
    }

    public void Remove(CubeTypeID cubeType, uint amount)
    {
        SetCount(cubeType, GetCount(cubeType) - Math.Min(amount, GetCount(cubeType)));
    }

    public void Clear(CubeTypeID cubeType)
    {
        SetCount(cubeType, 0u);
    }

    public void SetCount(CubeTypeID cubeType, uint count)
    {
        _counts[cubeType] = count;
        if (_countChanged != null)
            _countChanged(cubeType, count);
        if (_changed != null)
            _changed();
    }

    /// <summary>
    /// The type is forgotten until a count is set again.
    /// </summary>
    public void ResetCube(CubeTypeID cubeType)
    {
        if (_counts.Remove(cubeType) && _changed != null)
            _changed();
    }

    /// <summary>
    /// The counts are kept by type, in no order.
    /// </summary>
    public void Sort()
    {
    }

    public bool Contains(CubeTypeID cubeType)
    {
        return _counts.ContainsKey(cubeType);
    }

    public void AddLoadedListener(Action listener)
    {
        if (_isLoaded)
            listener();
        else
            _loaded += listener;
    }

    /// <summary>
    /// Sends the item amounts known and sets the count of each item the server answers; a failure
    /// shows the standard error window.
    /// </summary>
    public void RefreshInventory(Action onRefreshed)
    {
        BalanceRequest request = ServiceRequestFactory.Create<BalanceRequest>();
        request.Inject(GameDataStore.itemAmounts ?? new Dictionary<uint, uint>());
        request.SetAnswer(new ServiceAnswer<BalanceResponse>(balance =>
        {
            foreach (KeyValuePair<uint, uint> item in balance.items)
                SetCount(new CubeTypeID(item.Key), item.Value);
            _isLoaded = true;
            if (_loaded != null)
                _loaded();
            _loaded = null;
            onRefreshed();
        }, ErrorWindow.ShowStandardErrorWindow)).Execute();
    }
}
