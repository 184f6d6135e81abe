/*
 * Range of integer positions with both ends inclusive. End below Start marks the range empty, with
 * length zero.
 */
using System;

namespace Zendera.Common.Util.Region {

	public class SimpleRegion {

		public int Start { get; private set; }

		public int End { get; private set; }

		public SimpleRegion(int start, int end) {

			Start = start;
			End = end;

		}

		public bool ContainsPosition(int position) {

			return Start <= position && position <= End;

		}

		/// <summary>
		/// Swaps at most once so that this region starts first; overlap then means r starts inside
		/// it. [0,5] and [5,9] overlap, while [0,4] and [5,9] do not but are adjacent.
		/// </summary>
		public bool Overlaps(SimpleRegion r) {

			if (r.Start < Start) {
				return r.Overlaps(this);
			}
			return Start <= r.Start && r.Start <= End;

		}

		public bool IsAdjacent(SimpleRegion r) {

			if (r.Start < Start) {
				return r.IsAdjacent(this);
			}
			return End + 1 == r.Start;

		}

		public int Length {
			get {
				if (IsEmpty()) {
					return 0;
				}
				return End - Start + 1;
			}
		}

		public bool IsEmpty() {

			return End < Start;

		}
	}

};
