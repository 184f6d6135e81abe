/*
 * Maps between 1-based line numbers and character offsets in one string. The constructor records
 * the offset of each line terminator, using the \n of a \r\n pair. When the text does not end in
 * \n, it also records the string length. GetOffset and GetLine then read that sorted list.
 */
using System;

using Zendera.Common.Util.Collections;

namespace Zendera.Common.Util.String {

	public class LineOffsetConverter : ManagedIntArray {

		private readonly int length;

		public LineOffsetConverter(string s) {

			length = s.Length;

			char[] characters = s.ToCharArray();
			for (int i = 0; i < characters.Length; i++) {
				if (characters[i] == '\n') {
					AddArrayElement();
					Array[Size - 1] = i;
				} else if (characters[i] == '\r') {
					if (i + 1 >= characters.Length || characters[i + 1] != '\n') {
						AddArrayElement();
						Array[Size - 1] = i;
					}
				}
			}

			if (characters.Length == 0 || characters[characters.Length - 1] != '\n') {
				AddArrayElement();
				Array[Size - 1] = characters.Length;
			}

		}

		public int GetLineCount() {

			return Size;

		}

		public int GetOffset(int line) {

			if (!IsValidLine(line)) {
				throw new ArgumentException("Not a valid line: " + line);
			}
			if (line == 1) {
				return 0;
			}
			return Array[line - 2] + 1;

		}

		/// <summary>
		/// Allows Size + 1 only as the empty line after a final terminator.
		/// </summary>
		public bool IsValidLine(int line) {

			return 1 <= line && line <= Size + 1 && (line == 1 || Array[line - 2] < length);

		}

		public int GetLine(int offset) {

			if (offset < 0) {
				throw new ArgumentException("Offset must be positive");
			}
			int index = System.Array.BinarySearch<int>(Array, 0, Size, offset);
			if (index >= 0) {
				return index + 1;
			}
			return Math.Min(-index, Size);

		}
	}

};
