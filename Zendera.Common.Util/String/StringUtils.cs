/*
 * General string helpers: line splitting, common prefixes and suffixes, reversal, hex encoding,
 * UTF-8 conversion, and stripping one prefix or suffix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Zendera.Common.Util.String {

	public static class StringUtils {

		public const string Space = " ";
		public const string TwoSpaces = "  ";

		/// <summary>
		/// Lazy, so nothing runs until enumeration. Null and empty input yield no lines, and a
		/// final terminator adds no empty line, so "a\n" yields only "a".
		/// </summary>
		public static IEnumerable<string> SplitLines(this string input) {

			if (input != null) {
				using (StringReader reader = new StringReader(input)) {
					while (reader.Peek() >= 0) {
						yield return reader.ReadLine();
					}
				}
			}

		}

		public static string LongestCommonPrefix(string first, string second) {

			int length = Math.Min(first.Length, second.Length);
			for (int i = 0; i < length; i++) {
				if (first[i] != second[i]) {
					length = i;
					break;
				}
			}
			return first.Substring(0, length);

		}

		/// <summary>
		/// Reverses both strings, takes their common prefix and reverses it back, so "file.cs" and
		/// "main.cs" share ".cs".
		/// </summary>
		public static string LongestCommonSuffix(string first, string second) {

			return Reverse(LongestCommonPrefix(Reverse(first), Reverse(second)));

		}

		/// <summary>
		/// Reverses the UTF-16 code units one by one.
		/// </summary>
		public static string Reverse(string s) {

			StringBuilder builder = new StringBuilder(s.Length);
			for (int i = s.Length - 1; i >= 0; i--) {
				builder.Append(s[i]);
			}
			return builder.ToString();

		}

		/// <summary>
		/// Writes two upper-case hex digits per byte, high nibble first: 171 splits into 10 and 11
		/// and gives "AB".
		/// </summary>
		public static string EncodeAsHex(this byte[] data) {

			char[] result = new char[data.Length * 2];
			for (int i = 0; i < data.Length; i++) {
				uint value = data[i] & 255u;
				result[i * 2] = HexCharacters[value >> 4];
				result[i * 2 + 1] = HexCharacters[value & 15];
			}
			return new string(result);

		}

		public static byte[] GetBytes(string input) {

			if (input == null) {
				return null;
			}
			return Encoding.UTF8.GetBytes(input);

		}

		public static string FromBytes(byte[] bytes) {

			if (bytes == null) {
				return null;
			}
			return Encoding.UTF8.GetString(bytes);

		}

		public static string StripSuffix(string suffix, string input) {

			if (input.EndsWith(suffix)) {
				return input.Substring(0, input.Length - suffix.Length);
			}
			return input;

		}

		public static string StripPrefix(string prefix, string input) {

			if (input.StartsWith(prefix)) {
				return input.Substring(prefix.Length, input.Length - prefix.Length);
			}
			return input;

		}

		private static readonly char[] HexCharacters = "0123456789ABCDEF".ToCharArray();
	}

};
