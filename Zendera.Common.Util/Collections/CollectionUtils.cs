namespace Zendera.Common.Util.Collections {
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Utils for Collections such as C# IDictionary, IEnumerable etc.
    /// </summary>
    public static class CollectionUtils {

        /// <summary>
        /// If there is a entry for the given key, return the corresponding value.
        /// Otherwise return a default value of V.
        /// </summary>
        public static V GetOrDefault<K, V>(IDictionary<K, V> dict, K key, V defaultValue = default(V)) {
            // A stored value equal to default(V) is still returned as found; only an absent key
            // yields defaultValue. A null dict or null key throws rather than falling back.
            if (dict.ContainsKey(key)) {
                return dict[key];
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns the union of the two IEnumers.
        /// The method also treats null values
        /// as empty IEnumerables.
        /// </summary>
        public static IEnumerable<T> Union<T>(IEnumerable<T> a, IEnumerable<T> b) {
            a = a ?? Enumerable.Empty<T>();
            b = b ?? Enumerable.Empty<T>();
            // Union is deferred and drops duplicates using the default equality comparer, keeping
            // first-seen order.
            return Enumerable.Union<T>(a, b);
        }

    }
}
