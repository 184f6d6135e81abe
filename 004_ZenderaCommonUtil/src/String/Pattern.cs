using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Zendera.Common.Util.String {

	[Serializable]
	public class Pattern : Regex {

		public Pattern(string pattern) : base(ToExactPattern(pattern)) {
		}

		public Pattern(string pattern, RegexOptions options) : base(ToExactPattern(pattern), options) {
		}

		/// <summary>
		/// Anchors the expression so it must match the whole input: "a.c" becomes "^a.c$".
		/// </summary>
		private static string ToExactPattern(string pattern) {

			if (!pattern.StartsWith("^")) {
				pattern = "^" + pattern;
			}
			if (!pattern.EndsWith("$")) {
				pattern += "$";
			}
			return pattern;

		}

		/// <summary>
		/// Needed for deserialization, since the type is Serializable.
		/// </summary>
		protected Pattern(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}

};
