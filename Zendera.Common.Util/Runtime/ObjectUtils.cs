/*
 * Builds equality and hash codes from the values that Accessor delegates read off an object.
 */
using System;
using System.Linq;

namespace Zendera.Common.Util.Runtime {

	public static class ObjectUtils {

		/// <summary>
		/// With no accessors, falls back to object.Equals. The same reference or two nulls give
		/// true, and a null or non-T b gives false. Otherwise every accessor's values must be
		/// equal.
		/// </summary>
		public static bool Equals<T>(T a, object b, params Accessor<T>[] accessors) where T : class {

			if (accessors == null || accessors.Length == 0) {
				return object.Equals(a, b);
			}
			if ((object)a == b) {
				return true;
			}

			T comparee = b as T;
			if (a == null || comparee == null) {
				return false;
			}
			return accessors.All(accessor => object.Equals(accessor(a), accessor(comparee)));

		}

		public static int GetHashCode(params object[] values) {

			if (values == null) {
				return 0;
			}

			// Combines as hash = hash * 31 + value hash, with null adding 0. Two values give (31 +
			// h1) * 31 + h2, and no values give 1.
			int hash = 1;
			foreach (object value in values) {
				hash *= 31;
				if (value != null) {
					hash += value.GetHashCode();
				}
			}
			return hash;

		}

		public static int GetHashCodeFromAccessors<T>(T obj, params Accessor<T>[] accessors) {

			return GetHashCode(accessors.Select(accessor => accessor(obj)).ToArray());

		}

		public delegate object Accessor<T>(T obj);
	}

};
