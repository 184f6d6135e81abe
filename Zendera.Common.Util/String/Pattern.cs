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
		/// Anchors the expression so it must match the whole input: "a|b" becomes "^(?:a|b)$", so
		/// the anchors hold for every alternative.
		/// </summary>
		private static string ToExactPattern(string pattern) {

			if (!pattern.StartsWith("^") || !pattern.EndsWith("$")) {
				pattern = "^(?:" + pattern + ")$";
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
