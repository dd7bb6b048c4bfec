/*
 * A set built on a Dictionary that maps each item to itself, so membership tests use the
 * dictionary's key lookup and the optional equality comparer. Subset, superset and equality tests
 * first compare counts to reject early, then check membership item by item. The subset tests are
 * the superset tests with the two sets swapped. Enumeration yields the dictionary's keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Annotate.Core.Util
{
    public class Set<T> : IEnumerable<T>
    {
        #region Member variables

        private Dictionary<T, T> hash;

        #endregion

        #region Constructors

        /// <summary>
        /// The cast selects the comparer overload; a null comparer makes the Dictionary use the
        /// default equality for T.
        /// </summary>
        public Set() : this((IEqualityComparer<T>)null)
        {
        }
        public Set(IEqualityComparer<T> comparer)
        {
            this.hash = new Dictionary<T, T>(comparer);
        }
        public Set(IEnumerable<T> collection)
            : this(collection, null)
        {
        }
        public Set(IEnumerable<T> collection, IEqualityComparer<T> equalityComparer)
            : this(equalityComparer)
        {
            AddMany(collection);
        }

        #endregion

        #region Methods & Properties

        public bool Contains(T item)
        {
            return this.hash.ContainsKey(item);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate or null item, whereas AddIfNotFound and AddMany
        /// skip duplicates.
        /// </summary>
        public void Add(T item)
        {
            this.hash.Add(item, item);
        }

        public void AddMany(IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");
            //An enumerable set will already contain its own unique items,
            //so we have no need to operate on it again.
            if (object.ReferenceEquals(collection, this)) return;
            foreach (T item in collection)
            {
                AddIfNotFound(item);
            }
        }

        public bool IsSupersetOf(Set<T> otherSet)
        {
            //can't contain more elements
            if (otherSet.Count > this.Count) return false;
            // Fails on the first item of otherSet that is not found here.
            foreach (T item in otherSet)
            {
                if (!Contains(item)) return false;
            }
            return true;
        }

        /// <summary>
        /// Protected, yet also read on otherSet, which C# allows within the same class.
        /// </summary>
        protected int Count
        {
            get
            {
                return this.hash.Count;
            }
        }

        /// <summary>
        /// A proper superset needs strictly more items; for example, 3 items against 3 returns
        /// false before any lookup.
        /// </summary>
        public bool IsProperSupersetOf(Set<T> otherSet)
        {
            //can't contain more or an equal number of elements
            if (otherSet.Count >= this.Count) return false;
            return IsSupersetOf(otherSet);
        }

        public bool IsSubsetOf(Set<T> otherSet)
        {
            return otherSet.IsSupersetOf(this);
        }
        public bool IsProperSubsetOf(Set<T> otherSet)
        {
            return otherSet.IsProperSupersetOf(this);
        }

        /// <summary>
        /// With equal counts, every item of otherSet being present means the two sets hold the same
        /// items.
        /// </summary>
        public bool IsEqualTo(Set<T> otherSet)
        {
            //can't have a different number of elements and be equal
            if (otherSet.Count != this.Count) return false;
            foreach (T item in otherSet)
            {
                if (!Contains(item)) return false;
            }
            return true;
        }

        public bool IsDisjointFrom(Set<T> otherSet)
        {
            //need to be clever about how many items to enumerate :
            //enumerating the set with the smaller number of elements
            //will result in better speed (usually)
            Set<T> outer, inner;
            // The smaller set is enumerated and the larger one probed; for example, sets of 2 and
            // 1000 items need at most 2 lookups.
            if (otherSet.Count > this.Count)
            {
                outer = this;
                inner = otherSet;
            }
            else
            {
                outer = otherSet;
                inner = this;
            }
            //if any element is shared, the sets aren't disjoint
            foreach (T item in outer)
            {
                if (inner.Contains(item)) return false;
            }
            return true;
        }

        public void UnionWith(Set<T> otherSet)
        {
            this.AddMany(otherSet);
        }

        /// <summary>
        /// Uses the same choice of enumerating the smaller set as IsDisjointFrom; the result is a
        /// new set, and neither input is changed.
        /// </summary>
        public Set<T> Intersection(Set<T> otherSet)
        {
            //need to be clever about how many items to enumerate
            Set<T> outer, inner;
            if (otherSet.Count > this.Count)
            {
                outer = this;
                inner = otherSet;
            }
            else
            {
                outer = otherSet;
                inner = this;
            }
            Set<T> intersection = new Set<T>();
            foreach (T item in outer)
            {
                if (inner.Contains(item)) intersection.Add(item);
            }

            return intersection;
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Key order follows the Dictionary, which makes no promise about ordering.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this.hash.Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.hash.Keys.GetEnumerator();
        }

        #endregion

        public void Clear()
        {
            this.hash.Clear();
        }

        /// <summary>
        /// Checks first so that a duplicate is ignored instead of making Add throw.
        /// </summary>
        public void AddIfNotFound(T value)
        {
            if (!Contains(value))
            {
                Add(value);
            }
        }
    }
}
