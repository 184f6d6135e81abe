/*
 * Runtime checks that throw AssertionError with the caller's message when a condition fails. The
 * overloads without a message supply a fixed text.
 */
using System;

namespace Zendera.Common.Util.Assertion {

	public static class Assert {

		public static void IsTrue(bool condition, string message) {

			if (!condition) {
				throw new AssertionError(message);
			}

		}

		public static void IsFalse(bool condition, string message) {

			if (condition) {
				throw new AssertionError(message);
			}

		}

		/// <summary>
		/// Two nulls count as equal. Exactly one null goes to Fail, which throws, so first.Equals
		/// is reached only when both are non-null.
		/// </summary>
		public static void AreEqual(object first, object second, string message) {

			if (first == null && second == null) {
				return;
			}
			if (first == null || second == null) {
				Fail(message);
			}
			IsTrue(first.Equals(second), message);

		}

		/// <summary>
		/// IsInstanceOfType is false for null, so a null object fails here and also in CheckedCast.
		/// </summary>
		public static void IsInstanceOf(object @object, Type type) {

			IsTrue(type.IsInstanceOfType(@object), @object + " must be instance of " + type);

		}

		public static T CheckedCast<T>(object @object) {

			IsInstanceOf(@object, typeof(T));
			return (T)@object;

		}

		public static void Fail(string message) {

			throw new AssertionError(message);

		}

		public static void IsNotNull(object reference) {

			IsNotNull(reference, "Reference must not be null");

		}

		public static void IsNotNull(object reference, string message) {

			if (reference == null) {
				throw new AssertionError(message);
			}

		}
	}

};
