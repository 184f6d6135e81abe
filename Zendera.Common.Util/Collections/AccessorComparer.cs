/*
 * Equality comparer that treats two objects as equal when every given accessor returns equal
 * values for both. It hashes those same accessor values in order, and both methods delegate to
 * ObjectUtils.
 */
using System;
using System.Collections.Generic;

using Zendera.Common.Util.Runtime;

namespace Zendera.Common.Util.Collections {

	public class AccessorComparer<T> : IEqualityComparer<T> where T : class {

		private readonly ObjectUtils.Accessor<T>[] accessors;

		public AccessorComparer(params ObjectUtils.Accessor<T>[] accessors) {

			this.accessors = accessors;

		}

		public bool Equals(T x, T y) {

			return ObjectUtils.Equals<T>(x, y, accessors);

		}

		public int GetHashCode(T obj) {

			return ObjectUtils.GetHashCodeFromAccessors<T>(obj, accessors);

		}
	}

};
