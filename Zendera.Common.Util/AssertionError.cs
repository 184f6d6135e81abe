/*
 * Exception thrown by every failing Assert check; it carries only a message.
 */
using System;

namespace Zendera.Common.Util {

	[Serializable]
	public class AssertionError : Exception {

		public AssertionError(string message) : base(message) {
		}
	}

};
