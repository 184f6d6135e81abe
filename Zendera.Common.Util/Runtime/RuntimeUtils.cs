/*
 * IsMono is true when the type name Mono.Runtime resolves, which it does under Mono.
 */
using System;

namespace Zendera.Common.Util.Runtime {

	public static class RuntimeUtils {

		public static bool IsMono {
			get { return Type.GetType("Mono.Runtime") != null; }
		}
	}

};
