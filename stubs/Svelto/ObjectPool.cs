// Stand-in for Svelto's object pool (Svelto.ObjectPool): objects kept per pool name or number,
// handed out again before any new one is made.
using System;
using System.Collections.Generic;

namespace Svelto.ObjectPool
{
    public class ObjectPool<T> where T : class
    {
        readonly Dictionary<string, Stack<T>> _namedPools = new Dictionary<string, Stack<T>>();
        readonly Dictionary<int, Stack<T>> _numberedPools = new Dictionary<int, Stack<T>>();

        /// <summary>
        /// A recycled object of the pool, or a new one from onFirstUse when it has none.
        /// </summary>
        public T Use(string poolName, Func<T> onFirstUse)
        {
            Stack<T> pool;
            if (_namedPools.TryGetValue(poolName, out pool) && pool.Count > 0)
                return pool.Pop();
            return onFirstUse();
        }

        public void Preallocate(string poolName, int size, Func<T> onFirstInit)
        {
            for (int i = 0; i < size; i++)
                Recycle(onFirstInit(), poolName);
        }

        /// <summary>
        /// An object already in the pool is not added twice.
        /// </summary>
        public void Recycle(T obj, string poolName)
        {
            Add(_namedPools, poolName, obj);
        }

        public void Recycle(T obj, int pool)
        {
            Add(_numberedPools, pool, obj);
        }

        static void Add<TKey>(Dictionary<TKey, Stack<T>> pools, TKey key, T obj)
        {
            Stack<T> pool;
            if (pools.TryGetValue(key, out pool) == false)
                pools[key] = pool = new Stack<T>();
            if (pool.Contains(obj) == false)
                pool.Push(obj);
        }
    }
}
