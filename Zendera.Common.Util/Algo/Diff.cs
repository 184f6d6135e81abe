using System;
using System.Collections.Generic;

namespace Zendera.Common.Util.Algo {
	/// <summary>
	/// This class provides an diff algorithm to analyze in which order 
	/// two collections contain elements. The algorithm is based on a polynomial
	/// pseudo-implementation of the algorithm published by Eugene Myers
	/// (An O(ND) Difference Algorithm and Its Variations) in 1986.
	/// </summary>
	/// <typeparam name="T">Type of the collections.</typeparam>
	public class Diff<T> {

		/// <summary>
		/// n and m start as the list lengths, but CalculateDeltaSize can shrink them when a limit
		/// applies.
		/// </summary>
		private IList<T> a;
		private IList<T> b;
		private int n;
		private int m;
		private int max;
		private int maxDeltaSize;

		/// <summary>
		/// 'Furthest reading' vector for each possible step size,
		/// needed to avoid exploration of the complete decision graph.
		/// </summary>
		private int[][] v;

		/// <summary>
		/// Path information for the 'furthest reading'...
		/// if the value is true, the vector was updated through a 'delete' or 'end of model' operation
		/// and we should add an 'insert' or 'end of source' to our edit script to avoid crossing the graph.
		/// </summary>
		private bool[][] from;

		/// <summary>
		/// Constructs {@link Diff} instance.
		/// </summary>
		private Diff(List<T> a, List<T> b, int maxDeltaSize) {
			this.a = a;
			this.b = b;
			this.maxDeltaSize = maxDeltaSize;
			n = a.Count;
			m = b.Count;
			max = n + m;
			// At most n+m edit steps are needed, so max+1 step rows always suffice.
			v = new int[max + 1][];
			from = new bool[max + 1][];
		}

		/// <summary>
		/// Returns for the given size the delta.
		/// </summary>
		private Delta<T> ConstructDelta(int size) {

			// Starting at the furthest point, work our way back to recreate the shortest edit script
			// using the information stored during difference calculation.
			int i = size;
			// Diagonal k at step t is stored at index t+k, so rows of width 2t+1 cover k from -t
			// to t.
			int diagonal = -size;

			// Since the decision about whether to add a delete or insert in the delta is only based
			// on the next point chosen for both steps, we need to find a point which is not equal to n resp. m.
			for (; v[size][size + diagonal] < n || v[size][i + diagonal] - diagonal < m; diagonal++) ;

			// Create delta for minimal edit script based on the array 'v'.
			Delta<T> delta = new Delta<T>(size, n, m);
			// Holds the x-y offset of the later point, so the walk back can tell whether the step
			// moved in y (insert) or x (delete).
			int diffMinus = n - m;
			while (i > 0) {

				// For every step the algorithm decides in which cycle it is operating.
				if (from[i][i + diagonal]) {
					diagonal++;
				}
				else {
					diagonal--;
				}
				i--;

				// For every point chosen on the way back we get a single tuple of the delta.
				int x = v[i][i + diagonal];
				int y = x - diagonal;
				int diffPlus = x - y;
				// A larger x-y than at the later point means that step advanced y, so it inserted
				// an element of b.
				if ((x - y > diffMinus) || x >= n) {
					// You are in a delete ('insert into a') cycle,
					// because you are adding elements from model 'b'.
					// We would have inserted this element into model 'a'.
					delta.Position[i] = y + 1;
					delta.T[i] = b[y];
				}
				else {
					// Ok, you come from an insert ('delete from a') cycle,
					// because you are not adding elements, but deleting elements from the source model 'a'
					delta.Position[i] = -x - 1;
					delta.T[i] = a[x];
				}
				diffMinus = diffPlus;
			}
			return delta;
		}

		/// <summary>
		/// Returns the minimal {@link Delta} between a and b. Use this function only if you don't care about
		/// the resource overhead this algorithm can cause.
		/// </summary>
		public static Delta<T> ComputeDelta(List<T> a, List<T> b) {
			// With Int32.MaxValue as the limit, the shortening step never runs and the delta is
			// the shortest one.
			return ComputeDelta(a, b, Int32.MaxValue);
		}

		/// <summary>
		/// Returns a {@link Delta} between a and b. If during calculation the next best elements in both lists is found
		/// the algorithm finishes.
		/// </summary>
		public static Delta<T> ComputeDelta(List<T> a, List<T> b, int maxDeltaSize) {
			Diff<T> differ = new Diff<T>(a, b, maxDeltaSize);
			return differ.ComputeDelta();
		}

		/// <summary>
		/// Computes the {@link Delta} between a and b (not efficient if maxDeltaSize is set to an inappropriate number)
		/// </summary>
		private Delta<T> ComputeDelta() {
			// The size from CalculateDeltaSize is the number of edit steps, which is also the
			// number of delta entries.
			return ConstructDelta(CalculateDeltaSize());
		}

		/// <summary>
		/// Calculates the size between a and b.
		/// </summary>
		/// <returns> size is size of delta between a and b and 'n' and 'm' are set to the element is was finished, if it should be finished.</returns>
		private int CalculateDeltaSize() {

			// Step counter initialized to -1 will contain the size of the delta after
			// reaching the last furthest reading if greater equals 0.
			int size = -1;

			// True if size is greater equals 0, so we reached the end by definition
			// since the algorithm has reached the furthest point (d_min).

			// Increase the 'time step' (t) to find first element... which gets us to the furthest reading.
			for (int t = 0; size < 0 && t <= max; t++) {

				// Creates an array, which contains a 'furthest reading'
				// (x values) for each diagonal (k values).
				v[t] = new int[2 * t + 1];

				// Stores path information for the 'furthest reading'...
				// if the value has the value true, the vector was updated through a 'delete' ('end of model') operation
				// and we should avoid to add an 'insert' ('end of source') to our edit script
				// to avoid crossing the graph when 'n' steps back.
				from[t] = new bool[2 * t + 1];

				// Tracks the largest x+y reached at this step, so only the furthest point shortens
				// n and m.
				int maxReach = -1;

				// Based on k as the 'current diagonal'.
				for (int k = -t; k <= t; k += 2) {
					// Delete (end of model).
					int x = 0;

					// Avoid elements outside of the decision graph.
					if (t > 0) {

						// Special cases for the left border.
						if ((k == -t)

							// Special cases for the right border.
							|| ((k != t)

							// Return the algorithms decision, which operation has furthest reading.
							&& (v[t - 1][t - 1 + k - 1] < v[t - 1][t - 1 + k + 1]))) {

							// Delete (but preserve for insert...)
							// Get start point from the past time step... but fix the position (t-1).
							x = v[t - 1][t - 1 + k + 1];

							// Prepare to preserve the from operation cycle (end of source).
							from[t][t + k] = true;
						}
						else {
							// Insert (end of source).
							// Get start point from the past time step... but fix the position (t-1).
							x = v[t - 1][t - 1 + k - 1] + 1;

							// Prepare to preserve the from operation cycle (end of source).
							from[t][t + k] = false;
						}

					}

					// Condition to avoid early jumps of the algorithm before zero elements was selected.
					// The counter x is zero, if no insert or delete operation took place between the position in a and b.
					int y = x - k;

					// Counting handles equal chars... only if we found a new diagonal.
					while (x < this.n && y < this.m && a[x].Equals(b[y])) {
						// Equal elements advance along the diagonal at no cost; this is the
						// "snake" of the Myers algorithm.
						x++;
						y++;
					}

					// Update 'furthest reaching' x value for given diagonal.
					v[t][t + k] = x;

					// Optimization.
					if (t >= maxDeltaSize && x <= this.n && y <= this.m && x + y > maxReach) {
						// Once t reaches the limit, the target end is pulled back to the furthest
						// point, so the search ends sooner with a partial delta.
						maxReach = x + y;
						this.n = Math.Min(x, this.n);
						this.m = Math.Min(y, this.m);
					}

					// If we reached the end (x == n, y == m), we break the loop
					// because we know that we reached the best length (final time step).
					if (x >= n && y >= m) {
						// Returns the size of the edit script, which equals marking both wrapper elements.
						// The index of the last marked start array.
						size = t;
					}
				}

			}
			// Stays -1 only if no step reached the end; ConstructDelta would then fail on a
			// negative size.
			return size;
		}
	}
}
