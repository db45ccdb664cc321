using System;
using System.Collections;
using System.Collections.Generic;

namespace Teltatro
{
    /// <summary>
    /// A list whose entries are kept under a long index and, when added by one, a string id.
    /// Enumerates the entries in the order they were added; an entry may hold null.
    /// </summary>
    [Serializable]
    public class JStrongArrayG<T> : IEnumerable<T> where T : class
    {
        private List<long> Order = new List<long>();
        private Dictionary<long, T> Entries = new Dictionary<long, T>();
        private Dictionary<string, long> Ids = new Dictionary<string, long>();
        private long NextIndex = 0;

        /// <summary>
        /// Adds the object and returns its index.
        /// </summary>
        public long Add(T Object)
        {
            long Index = NextIndex++;
            Order.Add(Index);
            Entries[Index] = Object;
            return Index;
        }

        /// <summary>
        /// The entry at the index (null for an absent one); setting adds or replaces it.
        /// </summary>
        public T this[long Index]
        {
            get
            {
                T Object;
                Entries.TryGetValue(Index, out Object);
                return Object;
            }
            set
            {
                if (!Entries.ContainsKey(Index))
                {
                    Order.Add(Index);
                    if (Index >= NextIndex) NextIndex = Index + 1;
                }
                Entries[Index] = value;
            }
        }

        /// <summary>
        /// The entry under the id (null for an absent one); setting adds or replaces it.
        /// </summary>
        public T this[string Id]
        {
            get
            {
                long Index;
                return Ids.TryGetValue(Id, out Index) ? Entries[Index] : null;
            }
            set
            {
                long Index;
                if (Ids.TryGetValue(Id, out Index)) Entries[Index] = value;
                else Ids[Id] = Add(value);
            }
        }

        public void Replace(long Index, T Object)
        {
            this[Index] = Object;
        }

        public void Remove(long Index)
        {
            if (!Entries.Remove(Index)) return;
            Order.Remove(Index);
            foreach (KeyValuePair<string, long> Id in Ids)
                if (Id.Value == Index)
                {
                    Ids.Remove(Id.Key);
                    break;
                }
        }

        public void Remove(string Id)
        {
            long Index;
            if (Ids.TryGetValue(Id, out Index)) Remove(Index);
        }

        public int Count
        {
            get { return Order.Count; }
        }

        /// <summary>
        /// The n-th entry in the order of adding.
        /// </summary>
        public T GetNth(int n)
        {
            return Entries[Order[n]];
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (long Index in Order.ToArray())
                yield return Entries[Index];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
