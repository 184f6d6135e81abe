/*
 * Dictionary that passes every key through a caller-supplied Normalization before storing or
 * looking it up, so keys that normalize alike address one entry. The backing Dictionary holds only
 * normalized keys. Keys, enumeration and CopyTo therefore expose the normalized forms, not the
 * keys callers passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zendera.Common.Util.Collections {

	public class NormalizedDictionary<K, V> : IDictionary<K, V> {

		/// <summary>
		/// Must return the same result for the same key every time, because stored keys are never
		/// normalized again. With string lowering, Add("Key", 1) stores "key", and
		/// ContainsKey("KEY") is then true.
		/// </summary>
		public Normalization Normalize { get; private set; }

		public ICollection<K> Keys {
			get { return backend.Keys; }
		}

		public ICollection<V> Values {
			get { return backend.Values; }
		}

		public int Count {
			get { return backend.Count; }
		}

		public bool IsReadOnly {
			get { return backend.IsReadOnly; }
		}

		public V this[K key] {
			get { return backend[Normalize(key)]; }
			set { backend[Normalize(key)] = value; }
		}

		private IDictionary<K, V> backend = new Dictionary<K, V>();

		public NormalizedDictionary(Normalization normalize) {

			Normalize = normalize;

		}

		private KeyValuePair<K, V> NormalizeKeyValuePair(KeyValuePair<K, V> item) {

			return new KeyValuePair<K, V>(Normalize(item.Key), item.Value);

		}

		/// <summary>
		/// A key that normalizes to an existing key makes the backing Dictionary throw, as it would
		/// for any duplicate.
		/// </summary>
		public void Add(K key, V value) {

			backend.Add(Normalize(key), value);

		}

		public bool ContainsKey(K key) {

			return backend.ContainsKey(Normalize(key));

		}

		public bool Remove(K key) {

			return backend.Remove(Normalize(key));

		}

		public bool TryGetValue(K key, out V value) {

			return backend.TryGetValue(Normalize(key), out value);

		}

		public void Add(KeyValuePair<K, V> item) {

			((ICollection<KeyValuePair<K, V>>)backend).Add(NormalizeKeyValuePair(item));

		}

		public void Clear() {

			backend.Clear();

		}

		public bool Contains(KeyValuePair<K, V> item) {

			return backend.Contains(NormalizeKeyValuePair(item));

		}

		public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) {

			backend.CopyTo(array, arrayIndex);

		}

		/// <summary>
		/// Removes an entry only when both the normalized key and the value match.
		/// </summary>
		public bool Remove(KeyValuePair<K, V> item) {

			return ((ICollection<KeyValuePair<K, V>>)backend).Remove(NormalizeKeyValuePair(item));

		}

		public IEnumerator<KeyValuePair<K, V>> GetEnumerator() {

			return backend.GetEnumerator();

		}

		IEnumerator IEnumerable.GetEnumerator() {

			return backend.GetEnumerator();

		}

		public delegate K Normalization(K key);
	}

};
