/*
 * Lazy extension helpers that filter one collection by membership in another, plus first and last
 * access on an IList. The Except and Intersect overloads are iterators: nothing runs until the
 * result is enumerated, and the second collection is read at that time. Overloads whose first
 * argument is an IEnumerable keep its duplicates, unlike Enumerable.Except.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal static class FluxExtensionLINQ
    {
        /// <summary>
        /// Each element of first is tested with HashSet.Contains, so the set's own equality
        /// comparer decides membership, and results follow first's enumeration order.
        /// </summary>
        public static IEnumerable<T> OptimizedExcept<T>([NotNull] this HashSet<T> first, [NotNull] HashSet<T> second)
        {
            foreach (T item in first)
            {
                if (!second.Contains(item))
                {
                    yield return item;
                }
            }
        }

        public static IEnumerable<TKey> OptimizedExcept<TKey, TValue>([NotNull] this IEnumerable<TKey> first, [NotNull] IDictionary<TKey, TValue> second)
        {
            foreach (TKey item in first)
            {
                if (!second.ContainsKey(item))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Membership comes from a linear scan of second with Equals for every element of first.
        /// Second is therefore enumerated again per element, and the cost grows with the product of
        /// both lengths.
        /// </summary>
        public static IEnumerable<T> OptimizedExcept<T>([NotNull] this IEnumerable<T> first, [NotNull] IEnumerable<T> second)
        {
            foreach (T item in first)
            {
                bool found = false;
                foreach (T s in second)
                {
                    if(item.Equals(s))
                    {
                        found = true;
                        break;
                    }
                }

                if(found == false)
                {
                    yield return item;
                }
            }
        }

        public static IEnumerable<T> OptimizedIntersect<T>([NotNull] this HashSet<T> first, [NotNull] HashSet<T> second)
        {
            foreach (T item in first)
            {
                if (second.Contains(item))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// This can prevent LINQ generation overhead that is from IOrderedEnumerable
        /// </summary>
        public static T OptimizedFirst<T>([NotNull] this IList<T> list)
        {
            // An empty list raises IndexOutOfRangeException here, not the
            // InvalidOperationException that Enumerable.First throws.
            if (list.Count == 0)
                throw new global::System.IndexOutOfRangeException();

            return list[0];
        }

        /// <summary>
        /// This can prevent LINQ generation overhead that is from IOrderedEnumerable
        /// </summary>
        public static T OptimizedLast<T>([NotNull] this IList<T> list)
        {
            if (list.Count == 0)
                throw new global::System.IndexOutOfRangeException();

            return list[list.Count - 1];
        }
    } /* end of class FluxExtensionLINQ */
} /* end of namespace */
