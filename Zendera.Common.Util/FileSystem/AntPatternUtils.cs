using System;
using System.Text;
using System.Text.RegularExpressions;

using Zendera.Common.Util.String;

namespace Zendera.Common.Util.FileSystem {

	public static class AntPatternUtils {

		public static Pattern ConvertPattern(string antPattern, bool caseSensitive) {

			antPattern = FileSystemUtils.ToUnixPath(antPattern);
			if (antPattern.EndsWith("/")) {
				antPattern += "**";
			}

			StringBuilder patternBuilder = new StringBuilder();
			bool addTrailingAll = false;
			if (antPattern.EndsWith("/**")) {
				addTrailingAll = true;
				antPattern = StringUtils.StripSuffix("/**", antPattern);
			}

			ConvertPlainPattern(antPattern, patternBuilder);

			if (addTrailingAll) {
				patternBuilder.Append("(/.*)?");
			}

			// Singleline lets ".*" match newlines too.
			RegexOptions options = RegexOptions.Singleline;
			if (!caseSensitive) {
				options |= RegexOptions.IgnoreCase;
			}

			try {
				return new Pattern(patternBuilder.ToString(), options);
			} catch (ArgumentException e) {
				throw new ArgumentException("Error compiling ANT pattern '" + antPattern + "' to regular expression. " + e.Message, e);
			}

		}

		private static void ConvertPlainPattern(string antPattern, StringBuilder patternBuilder) {

			for (int i = 0; i < antPattern.Length; i++) {
				char c = antPattern[i];
				if (c == '?') {
					patternBuilder.Append("[^/]");
				} else if (c != '*') {
					patternBuilder.Append(Regex.Escape(char.ToString(c)));
				} else if (LookAhead(antPattern, i + 1, '*')) {
					if (LookAhead(antPattern, i + 2, '/')) {
						patternBuilder.Append("(.*/)?");
						i += 2;
					} else {
						patternBuilder.Append(".*");
						i++;
					}
				} else {
					patternBuilder.Append("[^/]*");
				}
			}

		}

		private static bool LookAhead(string s, int position, char character) {

			return position < s.Length && s[position] == character;

		}
	}

};
