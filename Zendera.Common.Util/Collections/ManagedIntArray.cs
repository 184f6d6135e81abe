/*
 * Growable int buffer: subclasses reserve slots with AddArrayElements, then write into them
 * through Array.
 */
using System;

namespace Zendera.Common.Util.Collections {

	public class ManagedIntArray {

		protected int Size { get; private set; }

		protected int[] Array {
			get { return array; }
		}

		protected void AddArrayElement() {

			AddArrayElements(1);

		}

		protected void AddArrayElements(int count) {

			// Doubles the length until it exceeds Size + count, so a spare slot always remains.
			// From length 8, adding 20 to an empty buffer goes to 16, then 32. Only the first Size
			// values are copied.
			if (Size + count >= Array.Length) {
				int newLength = 2 * Array.Length;
				while (newLength <= Size + count) {
					newLength *= 2;
				}
				int[] oldArray = Array;
				array = new int[newLength];
				System.Array.Copy(oldArray, 0, Array, 0, Size);
			}
			Size += count;

		}

		private int[] array = new int[8];
	}

};
