/*
 * Three Photon service requests each fetch one kind of game data, cache it in GameDataStore, and
 * answer later runs from that cache without sending an operation. A singleton session service
 * hands out a lobby connection for the current region. Each request's Execute checks the cache
 * first and calls base.Execute only on a miss. HandleResponse or ParseResponse then fills the
 * cache, marks the task done, fires the OnCompleted handlers and delivers the data to the stored
 * answer. Weapon stats and level-up data stay cached until their fields are set to null. Color
 * maps are cached per index, and only for the region that is current when the response arrives.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Whether the data comes from the cache or from a response, completion goes through
/// SetSuccessfulCompletion after the answer's succeed callback has run.
/// </summary>
internal sealed class LoadWeaponStatsRequest : ServiceRequestBase, IAnswerOnComplete<Dictionary<int, WeaponStatsData>>, WeaponStatsRequest,
                                            IServiceRequest, IAbstractTask, ITask
{
    /// <summary>
    /// Handlers added by OnComplete pile up here, and every one is invoked with true on completion.
    /// </summary>
    private event Action<bool> OnCompleted;

    public LoadWeaponStatsRequest()
        : base(StringLookup.Get(1840040879), StringLookup.Get(1839995750), 3)
    {
    }

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    /// <summary>
    /// Delegate.Combine appends the handler, so adding the same handler twice makes it run twice;
    /// returning this allows chained calls.
    /// </summary>
    public IAbstractTask OnComplete(Action<bool> a)
    {
        OnCompleted = (Action<bool>)Delegate.Combine(OnCompleted, a);
        return this;
    }

    /// <summary>
    /// The answer is stored untyped in the base field and cast back with as wherever it is used; an
    /// answer of another type yields null, so succeed is skipped but the task still completes.
    /// </summary>
    public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<int, WeaponStatsData>> a)
    {
        answer = a;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 47;
    }

    /// <summary>
    /// The operation carries no parameters, only operation code 47.
    /// </summary>
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    public override void Execute()
    {
        // Weapon stats already in GameDataStore.weaponStats are answered directly and no operation is
        // sent; the cached dictionary is passed as is, not copied.
        if (GameDataStore.weaponStats != null)
        {
            IServiceAnswer<Dictionary<int, WeaponStatsData>> iServiceAnswer = answer as IServiceAnswer<Dictionary<int, WeaponStatsData>>;
            
			if (iServiceAnswer != null && iServiceAnswer.succeed != null)
            {
                iServiceAnswer.succeed(GameDataStore.weaponStats);
            }
            
			SetSuccessfulCompletion();
        }
        else
        {
            base.Execute();
        }
    }

    /// <summary>
    /// Parameter 1 holds each item's stats under its number as a decimal string; they are cached in
    /// GameDataStore.weaponStats before the answer runs.
    /// </summary>
    protected override void HandleResponse(OperationResponse i)
    {
        Dictionary<int, WeaponStatsData> stats = new Dictionary<int, WeaponStatsData>();
        // A missing parameter 1 or a non-numeric key throws here. Keys that convert to the same
        // number, such as "7" and "07", overwrite each other, and the one enumerated last wins.
        foreach (KeyValuePair<string, Hashtable> item in (Dictionary<string, Hashtable>)i.Parameters[1])
        {
            stats[Convert.ToInt32(item.Key)] = ParseWeaponStats(item.Value);
        }

        // The cache is filled before the deferred callback runs, so an Execute issued in between
        // is already answered from the cache.
        GameDataStore.weaponStats = stats;
        // Unlike LevelUpRequest, isDone and OnCompleted wait for this callback, so they come only
        // after the answer's succeed.
        onDeserializedCallback = () =>
        {
            IServiceAnswer<Dictionary<int, WeaponStatsData>> iServiceAnswer = answer as IServiceAnswer<Dictionary<int, WeaponStatsData>>;
            if (iServiceAnswer != null && iServiceAnswer.succeed != null)
            {
                iServiceAnswer.succeed(GameDataStore.weaponStats);
            }

            SetSuccessfulCompletion();
        };
    }

    /// <summary>
    /// The cache path and the response path both finish here: progress becomes 1 and all
    /// OnCompleted handlers receive true.
    /// </summary>
    private void SetSuccessfulCompletion()
    {
        isDone = true;
        progress = 1f;

        if (OnCompleted != null)
        {
            OnCompleted(true);
        }
    }

    /// <summary>
    /// A missing key reads as 0. Convert.ToInt32 rounds fractional values to the nearest even
    /// integer, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    private static int ReadInt(Hashtable i, object key)
    {
        return i.ContainsKey(key) ? Convert.ToInt32(i[key]) : 0;
    }

    /// <summary>
    /// The value is read as a double and narrowed to float; a missing key gives 0f.
    /// </summary>
    private static float ReadFloat(Hashtable i, object key)
    {
        return i.ContainsKey(key) ? (float)Convert.ToDouble(i[key]) : 0f;
    }

    /// <summary>
    /// The values are passed to WeaponStatsData by position, so their order must match its
    /// constructor: the first and the thirty-second are ints, one is a float array, and every other
    /// value is a float. Any field the hashtable lacks becomes 0.
    /// </summary>
    private WeaponStatsData ParseWeaponStats(Hashtable i)
    {
        int num = ReadInt(i, StringLookup.Get(1839995768));
        float num2 = ReadFloat(i, StringLookup.Get(1839995794));
        float num3 = ReadFloat(i, StringLookup.Get(1839995827));
        float num4 = ReadFloat(i, StringLookup.Get(1839995862));
        float num5 = ReadFloat(i, StringLookup.Get(1839995885));
        float num6 = ReadFloat(i, StringLookup.Get(1839994885));
        float num7 = ReadFloat(i, StringLookup.Get(1839994911));
        float num8 = ReadFloat(i, StringLookup.Get(1839994921));
        float num9 = ReadFloat(i, StringLookup.Get(1839994946));
        float num10 = ReadFloat(i, StringLookup.Get(1839994970));
        float num11 = ReadFloat(i, StringLookup.Get(1839994995));
        float num12 = ReadFloat(i, StringLookup.Get(1839995027));
        float num13 = ReadFloat(i, StringLookup.Get(1839995059));
        float num14 = ReadFloat(i, StringLookup.Get(1839995090));
        float num15 = ReadFloat(i, StringLookup.Get(1839995120));
        float num16 = ReadFloat(i, StringLookup.Get(1839995162));
        float num17 = ReadFloat(i, StringLookup.Get(1839995205));
        float num18 = ReadFloat(i, StringLookup.Get(1839995246));
        float num19 = ReadFloat(i, StringLookup.Get(1839995273));
        float num20 = ReadFloat(i, StringLookup.Get(1839995317));
        float num21 = ReadFloat(i, StringLookup.Get(1839995356));
        float num22 = ReadFloat(i, StringLookup.Get(1839994374));
        float num23 = ReadFloat(i, StringLookup.Get(1839994395));
        float num24 = ReadFloat(i, StringLookup.Get(1839994419));
        float num25 = ReadFloat(i, StringLookup.Get(1839994446));
        float num26 = ReadFloat(i, StringLookup.Get(1839994463));
        float num27 = ReadFloat(i, StringLookup.Get(1839994480));
        float num28 = ReadFloat(i, StringLookup.Get(1839994512));
        float num29 = ReadFloat(i, StringLookup.Get(1839994530));
        float num30 = ReadFloat(i, StringLookup.Get(1839994548));
        float num31 = ReadFloat(i, StringLookup.Get(1839994562));
        int num32 = ReadInt(i, StringLookup.Get(1839994577));
        float num33 = ReadFloat(i, StringLookup.Get(1839994611));
        float num34 = ReadFloat(i, StringLookup.Get(1839994646));
        float num35 = ReadFloat(i, StringLookup.Get(1839994664));
        float num36 = ReadFloat(i, StringLookup.Get(1839994698));

        float[] array;
        // The entry is cast directly to float[], so an array of any other element type throws
        // InvalidCastException. A missing entry gives an empty array rather than null.
        if (i.ContainsKey(StringLookup.Get(1839994721)))
        {
            array = (float[])i[StringLookup.Get(1839994721)];
        }
        else
        {
            array = new float[0];
        }

        float num37 = ReadFloat(i, StringLookup.Get(1839994747));
        float num38 = ReadFloat(i, StringLookup.Get(1839994774));
        float num39 = ReadFloat(i, StringLookup.Get(1839994777));
        float num40 = ReadFloat(i, StringLookup.Get(1839994792));
        float num41 = ReadFloat(i, StringLookup.Get(1839994818));
        float num42 = ReadFloat(i, StringLookup.Get(1839994847));
        float num43 = ReadFloat(i, StringLookup.Get(1839994870));
        float num44 = ReadFloat(i, StringLookup.Get(1839993869));
        float num45 = ReadFloat(i, StringLookup.Get(1839993888));
        float num46 = ReadFloat(i, StringLookup.Get(1839993918));
        float num47 = ReadFloat(i, StringLookup.Get(1839993931));
        float num48 = ReadFloat(i, StringLookup.Get(1839993958));
        float num49 = ReadFloat(i, StringLookup.Get(1839993975));
        float num50 = ReadFloat(i, StringLookup.Get(1839993989));
        float num51 = ReadFloat(i, StringLookup.Get(1839994012));
        float num52 = ReadFloat(i, StringLookup.Get(1839994034));

        return new WeaponStatsData(num, num2, num3, num4, num5, num6, num7, num8, num9, num10, num11, num12, num13, num14, num15, num16, num17, num18, num19, num20, num21, num22, num23, num24, num25, num26, num27, num28, num29, num30, num31, num32, num33, num34, num35, num36, array, num37, num38, num39, num40, num41, num42, num43, num44, num45, num46, num47, num48, num49, num50, num51, num52);
    }
}

/// <summary>
/// Level-up entries are returned in ascending numeric order of their keys, and the list is cached
/// until ClearLevelUps is called.
/// </summary>
internal sealed class LevelUpRequest : ServiceRequestBase, ILevelUpMarker, IAnswerOnComplete<List<LevelUpData>>,
                                       IServiceRequest, IAbstractTask, ITask
{
    private event Action<bool> OnCompleted;

    public LevelUpRequest()
        : base(StringLookup.Get(1840040879), StringLookup.Get(1839997139), 3)
    {
    }

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public IServiceRequest SetAnswer(IServiceAnswer<List<LevelUpData>> a)
    {
        answer = a;
        return this;
    }

    public IAbstractTask OnComplete(Action<bool> a)
    {
        OnCompleted = (Action<bool>)Delegate.Combine(OnCompleted, a);
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 3;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    public override void Execute()
    {
        // On a cache hit, isDone and progress are set before succeed runs, and the answer gets its
        // own copy of the cached list.
        if (GameDataStore.levelUpData != null)
        {
            IServiceAnswer<List<LevelUpData>> iServiceAnswer = answer as IServiceAnswer<List<LevelUpData>>;
            isDone = true;
            progress = 1f;
            
			if (iServiceAnswer != null && iServiceAnswer.succeed != null)
            {
                iServiceAnswer.succeed(new List<LevelUpData>(GameDataStore.levelUpData));
            }

            if (OnCompleted != null)
            {
                OnCompleted(true);
            }
        }
        else
        {
            base.Execute();
        }
    }

    /// <summary>
    /// After this, the next Execute sends the operation again and refills the cache from the
    /// response.
    /// </summary>
    public void ClearLevelUps()
    {
        GameDataStore.levelUpData = null;
    }

    protected override void HandleResponse(OperationResponse i)
    {
        IServiceAnswer<List<LevelUpData>> iServiceAnswer;
        List<LevelUpData> list;
        SortedDictionary<string, Hashtable> sortedDictionary;
        SortedDictionary<string, Hashtable>.Enumerator enumerator;

        iServiceAnswer = answer as IServiceAnswer<List<LevelUpData>>;
        list = new List<LevelUpData>();
        // The numeric comparer keeps level order correct: an ordinal string sort would put "10"
        // before "9", but here 9 comes before 10.
        sortedDictionary = new SortedDictionary<string, Hashtable>((Dictionary<string, Hashtable>)i.Parameters[1], new NumericStringComparer());
        enumerator = sortedDictionary.GetEnumerator();

        try
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, Hashtable> current;
                uint level;
                Hashtable levelValues;
                LevelUpData item;

                current = enumerator.Current;
                // A key that is negative or above the uint range throws OverflowException, and a
                // non-numeric key throws FormatException.
                level = Convert.ToUInt32(current.Key);
                levelValues = current.Value;
                item = ParseLevelUp(level, levelValues);
                list.Add(item);
            }
        }
        finally
        {
            enumerator.Dispose();
        }

        // The task reports done before the answer has received any data; the answer only gets it
        // when the deferred callback runs.
        isDone = true;
        progress = 1f;
        // The cache holds its own copy, and every answer gets a fresh copy, so a caller changing
        // its list never alters GameDataStore.levelUpData.
        GameDataStore.levelUpData = new List<LevelUpData>(list);
        // The success callback is stored in onDeserializedCallback rather than called here, so the
        // answer runs wherever the base class invokes it, after OnCompleted below has already fired.
        onDeserializedCallback = () =>
        {
            if (iServiceAnswer != null && iServiceAnswer.succeed != null)
            {
                iServiceAnswer.succeed(new List<LevelUpData>(GameDataStore.levelUpData));
            }
        };

        if (OnCompleted != null)
        {
            OnCompleted(true);
        }
    }

    /// <summary>
    /// A field missing from the hashtable defaults to 0. Each level's position comes from its place
    /// in the sorted list, not from a value stored in LevelUpData.
    /// </summary>
    private LevelUpData ParseLevelUp(uint n, Hashtable i)
    {
        uint LevelFrom = 0u;
        if (i.ContainsKey(StringLookup.Get(1839997183)))
        {
            LevelFrom = Convert.ToUInt32(i[StringLookup.Get(1839997183)]);
        }

        uint BonusCallingPoints = 0u;
        if (i.ContainsKey(StringLookup.Get(1839997205)))
        {
            BonusCallingPoints = Convert.ToUInt32(i[StringLookup.Get(1839997205)]);
        }

        return new LevelUpData(LevelFrom, BonusCallingPoints);
    }

    private sealed class NumericStringComparer : IComparer<string>
    {
        public NumericStringComparer()
        {
        }

        /// <summary>
        /// Compare returns the difference of the parsed values, so "3" against "12" gives -9 and
        /// "3" sorts first. Non-numeric strings throw FormatException.
        /// </summary>
        public int Compare(string a, string b)
        {
            int first = Convert.ToInt32(a);
            int second = Convert.ToInt32(b);
            int result = first - second;
            return result;
        }
    }
}

/// <summary>
/// Color maps are cached per index in GameDataStore.colorMaps, and only while the current region
/// matches the injected cloud id.
/// </summary>
internal sealed class ColorMapRequest : PhotonRequestBase<byte[]>, IAnswerOnComplete<byte[]>,
                                        IServiceRequest<ColorMapParams>, IColorMapRequest, IServiceRequest, IAbstractTask, ITask
{
    /// <summary>
    /// When true, Execute sends the operation even if a cached map exists.
    /// </summary>
    private bool _skip;

    private string _cloudID;

    private uint _index;

    private event Action<bool> OnCompleted;

    public ColorMapRequest()
        : base(StringLookup.Get(1840040879), StringLookup.Get(1839996377), 3)
    {
    }

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    protected override byte GetOperationCode()
    {
        return 33;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<byte[]> a)
    {
        answer = a;
        return this;
    }

    /// <summary>
    /// Call Inject before Execute: the cache check and the request parameters both read these two
    /// fields.
    /// </summary>
    public void Inject(ColorMapParams i)
    {
        _cloudID = i.CloudId;
        _index = i.Index;
    }

    public IAbstractTask OnComplete(Action<bool> a)
    {
        OnCompleted = (Action<bool>)Delegate.Combine(OnCompleted, a);
        return this;
    }

    public override void Execute()
    {
        // The conditions short-circuit, so colorMaps is indexed only when _skip is false and the
        // region matches. A cached map is used only when all three conditions fail.
        if (_skip || AppContext.GetInstance().GetRegion() != _cloudID ||
            GameDataStore.colorMaps[_index].colorMap == null)
        {
            base.Execute();
        }
        else
        {
            IServiceAnswer<byte[]> iServiceAnswer = answer as IServiceAnswer<byte[]>;
            
			if (iServiceAnswer != null && iServiceAnswer.succeed != null)
            {
                iServiceAnswer.succeed(GameDataStore.colorMaps[_index].colorMap);
            }

            isDone = true;
            progress = 1f;
            
			if (OnCompleted != null)
            {
                OnCompleted(true);
            }
        }
    }

    /// <summary>
    /// A response that arrives after the region has changed is still returned to the caller, but it
    /// is not cached. OnCompleted fires before this method returns the bytes.
    /// </summary>
    protected override byte[] ParseResponse(OperationResponse i)
    {
        if (AppContext.GetInstance().GetRegion() == _cloudID)
        {
            GameDataStore.colorMaps[_index].colorMap = (byte[])i.Parameters[33];
        }

        isDone = true;
        progress = 1f;
        
		if (OnCompleted != null)
        {
            OnCompleted(true);
        }

        return (byte[])i.Parameters[33];
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest();
        operationRequest.OperationCode = GetOperationCode();
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
        // The region id goes in parameter 30 and the index in parameter 31; an index above
        // int.MaxValue makes Convert.ToInt32 throw OverflowException.
        dictionary[30] = _cloudID;
        dictionary[31] = Convert.ToInt32(_index);
        operationRequest.Parameters = dictionary;
        return operationRequest;
    }
}

/// <summary>
/// Lazily creates a single instance that builds one session connection for the region current at
/// first use.
/// </summary>
internal sealed class SessionService : ServiceBase
{
    private static SessionService instance;

    /// <summary>
    /// The flag is only stored and returned here; nothing in this class acts on it.
    /// </summary>
    private bool flag;
    
	private SessionService() { }

    static SessionService()
    {
    }

    public static SessionService GetInstance()
    {
        if (instance == null)
        {
            instance = new SessionService();
        }

        return instance;
    }

    public bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool i)
    {
        flag = i;
    }

    /// <summary>
    /// The connection is created only if none exists, so a later change of region keeps the
    /// existing connection. The callbacks go to RunWhenConnected.
    /// </summary>
    public void Request(Action<PendingCall> onSuccess, Action<Exception> onFail)
    {
        if (SessionConnection == null)
        {
            SessionConnection = new SessionServiceImpl(AppContext.GetInstance().GetRegion());
        }

        SessionConnection.RunWhenConnected(onSuccess, onFail);
    }

    /// <summary>
    /// The connection is created in the same lazy way as in Request. The as cast returns null if
    /// SessionConnection holds something other than a SessionServiceImpl.
    /// </summary>
    public PhotonLobbyClient GetSession()
    {
        if (SessionConnection == null)
        {
            SessionConnection = new SessionServiceImpl(AppContext.GetInstance().GetRegion());
        }

        return SessionConnection as SessionServiceImpl;
    }
}
