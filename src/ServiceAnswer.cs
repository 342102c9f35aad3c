using System;
using Svelto.ServiceLayer;

/// <summary>
/// The answer to a request that returns nothing: succeed runs when it completes, failed with the
/// request's ServiceBehaviour when it fails.
/// </summary>
internal class ServiceAnswer : Svelto.ServiceLayer.Async.IServiceAnswer
{
    public ServiceAnswer(Action succeed, Action<ServiceBehaviour> failed)
    {
        this.succeed = succeed;
        this.failed = failed;
    }

    public Action succeed { get; private set; }
    public Action<ServiceBehaviour> failed { get; private set; }
}

/// <summary>
/// The answer to a request that returns a T. It is a ServiceAnswer, so a request reaches failed
/// without knowing T.
/// </summary>
internal sealed class ServiceAnswer<T> : ServiceAnswer, IServiceAnswer<T>
{
    readonly Action<T> _succeed;

    public ServiceAnswer(Action<T> succeed) : this(succeed, null)
    {
    }

    public ServiceAnswer(Action<T> succeed, Action<ServiceBehaviour> failed) : base(null, failed)
    {
        _succeed = succeed;
    }

    Action<T> IServiceAnswer<T>.succeed
    {
        get { return _succeed; }
    }
}
