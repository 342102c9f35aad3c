// Stand-in for Svelto's data structures (Svelto.DataStructures).
using System.Collections;
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class FasterList<T> : List<T>
    {
        public FasterList()
        {
        }

        public FasterList(int initialSize) : base(initialSize)
        {
        }

        /// <summary>
        /// Moves the last item into the removed one's place, so the order is not kept.
        /// </summary>
        public bool UnorderredRemove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
                return false;
            UnorderredRemoveAt(index);
            return true;
        }

        public void UnorderredRemoveAt(int index)
        {
            int last = Count - 1;
            this[index] = this[last];
            RemoveAt(last);
        }
    }

    /// <summary>
    /// A read-only view of a dictionary: it sees the dictionary's later changes.
    /// </summary>
    public sealed class ReadOnlyDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        readonly Dictionary<TKey, TValue> _dictionary;

        public ReadOnlyDictionary(Dictionary<TKey, TValue> dictionary)
        {
            _dictionary = dictionary;
        }

        public Dictionary<TKey, TValue>.Enumerator GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }
    }
}
