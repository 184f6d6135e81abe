using System;
using System.Collections.Generic;

namespace Zendera.Common.Util.Algo {

	/// <summary>
	/// A delta of a large data structure to a smaller data structure (e.g. text to changes).
	/// 
	/// This implementation is greedy to achieve large connected chunks for efficient application,
	/// all consecutive tuples in a delta have the following characteristics:
	/// <lu>
	///		<li>they all fill a bigger and a smaller area of the same size</li>
	///		<li>they either all delete or all insert</li>
	///		<li>the are subsequent in an inserting or deleting operation</li>
	/// </lu>
	/// </summary>
	public class Delta<E> {

		/// <summary>
		/// These fields set the length checks in ForwardPatch and BackwardPatch, and the N and M
		/// properties return them.
		/// </summary>
		private int n;
		private int m;

		/// <summary>
		/// Constructs an empty delta based on the given arrays.
		/// </summary>
		public Delta(int size, int n, int m) {
			this.n = n;
			this.m = m;
			// Entries are filled by index from Diff, one per edit step.
			Position = new int[size];
			T = new E[size];
		}

		/// <summary>
		/// Returns the number of entries in this delta.
		/// </summary>
		public int Size {
			get { return Position.Length; }
		}

		/// <summary>
		/// Returns the size of the bigger, not sorted, list.
		/// </summary>
		public int N { get { return n; } }

		/// <summary>
		/// Returns the size of the smaller, not sorted, list.
		/// </summary>
		public int M { get { return m; } }

		/// <summary>
		/// Contains for every index of the delta the position of matched T element in the modified list b.
		/// After adding a positive index i and before removing a negative number.
		/// </summary>
		public int[] Position { get; private set; }

		/// <summary>
		/// Contains all distinct elements of T for the deltas it tuples.
		/// </summary>
		public E[] T { get; private set; }

		/// <summary>
		/// Returns the element at the given index.
		/// </summary>
		public E this[int index] {
			get { return T[index]; }
		}

		/// <summary>
		/// Returns the position of the given index.
		/// </summary>
		public int GetPosition(int i) {
			return Position[i];
		}

		/// <summary>
		/// Patches the given word a to word b of the delta and returns the result of the application.
		/// Input word 'a' must be of size n.
		/// </summary>
		public IList<E> ForwardPatch(IList<E> a) {
			// When the delta was built with a limit, n can be the shortened length from Diff
			// rather than the full list length.
			if (a.Count != n) {
				throw new ArgumentException("Input word must be of size " + n);
			}
			return DoPatch(a, new List<E>(m), 1);
		}
	
		/// <summary>
		/// Patches the given word b to word a of the delta and returns the result of the application.
		/// Input word 'b' must be of size m.
		/// </summary>
		public IList<E> BackwardPatch(IList<E> b) {
			if (b.Count != m) {
				throw new ArgumentException("Input word must be of size " + m);
			}
			return DoPatch(b, new List<E>(n), -1);
		}

		/// <summary>
		/// Patches the given word to and returns the result of the application.
		/// Word b should be source word, if the 'position factor' is -1 and vice versa.
		/// </summary>
		private IList<E> DoPatch(IList<E> a, IList<E> b, int positionFactor) {
			int aIndex = 0;
			int bIndex = 0;
			for (int i = 0; i < Position.Length; i++) {
				// Position is 1-based with a sign: positive y+1 inserts T[i] at index y of the
				// result, and negative -(x+1) drops index x of the source; BackwardPatch negates
				// it to swap the two.
				int position = Position[i] * positionFactor;
				if (position > 0) {
					position--;
					// Unchanged elements are copied until the output reaches the insert index.
					while (bIndex < position) {
						b.Add(a[aIndex]);
						aIndex++;
						bIndex++;
					}
					b.Add(T[i]);
					bIndex++;
				}
				else {
					// For example, -3 becomes index 2: source elements before 2 are copied, then
					// element 2 is skipped.
					position = -position - 1;
					while (aIndex < position) {
						b.Add(a[aIndex]);
						aIndex++;
						bIndex++;
					}
					aIndex++;
				}
			}
			// The tail of the source after the last edit is copied unchanged.
			while (aIndex < a.Count) {
				b.Add(a[aIndex]);
				aIndex++;
				bIndex++;
			}
			return b;
		}

	}

}
