// Stand-in for Svelto's service layer (Svelto.ServiceLayer, Svelto.ServiceLayer.Async): requests,
// their answers and the factory that creates requests by type.
using System;
using System.Collections.Generic;

namespace Svelto.ServiceLayer
{
    public interface IServiceRequest
    {
        void Execute();
    }

    public interface IServiceRequest<TData> : IServiceRequest
    {
        void Inject(TData data);
    }

    public interface IServiceAnswer<TAnswer>
    {
        Action<TAnswer> succeed { get; }
    }

    public interface IAnswerOnComplete<TAnswer>
    {
        IServiceRequest SetAnswer(IServiceAnswer<TAnswer> answer);
    }

    public interface IServiceRequestFactory
    {
        TRequest Create<TRequest>();
    }

    /// <summary>
    /// Creates the request class registered for a request interface with AddRelation; a concrete
    /// request class that is not registered is created as it is.
    /// </summary>
    public abstract class ServiceRequestFactory : IServiceRequestFactory
    {
        readonly Dictionary<Type, Func<object>> _relations = new Dictionary<Type, Func<object>>();

        protected void AddRelation<TRequestInterface, TRequest>() where TRequest : TRequestInterface, new()
        {
            _relations[typeof(TRequestInterface)] = () => new TRequest();
        }

        public TRequest Create<TRequest>()
        {
            Func<object> constructor;
            if (_relations.TryGetValue(typeof(TRequest), out constructor))
                return (TRequest)constructor();
            if (typeof(TRequest).IsInterface || typeof(TRequest).IsAbstract)
                throw new ArgumentException("Svelto.ServiceLayer: no request is registered for " + typeof(TRequest).Name);
            return Activator.CreateInstance<TRequest>();
        }

        public TRequest Create<TRequest, TData>(TData data) where TRequest : IServiceRequest<TData>
        {
            TRequest request = Create<TRequest>();
            request.Inject(data);
            return request;
        }
    }
}

namespace Svelto.ServiceLayer.Async
{
    public interface IServiceAnswer
    {
    }
}
