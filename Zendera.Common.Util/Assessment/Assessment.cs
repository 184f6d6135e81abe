/*
 * Counts how many items fall under each traffic-light color and derives summaries from those
 * counts. One int per enum value is kept in an array indexed by the color's numeric value. Add,
 * equality, hashing and both comparisons walk that array in the same index order. Assessments
 * combine by adding counts element by element, which Aggregate applies over a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zendera.Common.Util.Assessment {

	public class Assessment : IComparable<Assessment> {

		public int Size {
			get { return mapping.Sum(); }
		}

		/// <summary>
		/// Sized to the number of enum values, so indexing by (int)color requires those values to
		/// run from zero without gaps.
		/// </summary>
		private readonly int[] mapping = new int[ETrafficLightColorExtension.GetValues().Length];

		public Assessment() {
		}

		public Assessment(ETrafficLightColor color) {

			Add(color);

		}

		public void Add(ETrafficLightColor color) {

			Add(color, 1);

		}

		public void Add(ETrafficLightColor color, int count) {

			if (count < 0) {
				throw new ArgumentException("Count must be non-negative!", "count");
			}
			mapping[(int)color] += count;

		}

		public void Add(Assessment assessment) {

			for (int i = 0; i < mapping.Length; i++) {
				mapping[i] += assessment.mapping[i];
			}

		}

		public int GetColorFrequency(ETrafficLightColor color) {

			return mapping[(int)color];

		}

		/// <summary>
		/// Returns the first color in Enum.GetValues order that has any count at all, so enum order
		/// acts as a priority and frequency plays no part. An empty assessment gives Unknown.
		/// </summary>
		public ETrafficLightColor GetDominantColor() {

			foreach (ETrafficLightColor color in ETrafficLightColorExtension.GetValues()) {
				if (mapping[(int)color] > 0) {
					return color;
				}
			}
			return ETrafficLightColor.Unknown;

		}

		/// <summary>
		/// Strict greater-than keeps the earlier color on ties, and an empty assessment stays
		/// Unknown.
		/// </summary>
		public ETrafficLightColor GetMostFrequentColor() {

			ETrafficLightColor mostFrequentColor = ETrafficLightColor.Unknown;
			int maxFrequency = 0;
			foreach (ETrafficLightColor color in ETrafficLightColorExtension.GetValues()) {
				int frequency = mapping[(int)color];
				if (frequency > maxFrequency) {
					maxFrequency = frequency;
					mostFrequentColor = color;
				}
			}
			return mostFrequentColor;

		}

		/// <summary>
		/// Two greens and one red give "[G: 2, Y: 0, R: 1]". Only green, yellow, red and a nonzero
		/// baseline are printed. A single item prints its full upper-case name, and none prints an
		/// empty string.
		/// </summary>
		public override string ToString() {

			int size = Size;
			if (size == 0) {
				return string.Empty;
			}
			if (size == 1) {
				return GetDominantColor().GetName();
			}

			StringBuilder builder = new StringBuilder("[");
			AppendColor(builder, ETrafficLightColor.Green);
			builder.Append(", ");
			AppendColor(builder, ETrafficLightColor.Yellow);
			builder.Append(", ");
			AppendColor(builder, ETrafficLightColor.Red);
			if (GetColorFrequency(ETrafficLightColor.Baseline) > 0) {
				builder.Append(", ");
				AppendColor(builder, ETrafficLightColor.Baseline);
			}
			builder.Append("]");
			return builder.ToString();

		}

		private void AppendColor(StringBuilder builder, ETrafficLightColor color) {

			builder.Append(color.GetName().Substring(0, 1));
			builder.Append(": ");
			builder.Append(GetColorFrequency(color));

		}

		public override bool Equals(object obj) {

			Assessment other = obj as Assessment;
			if (other == null) {
				return false;
			}
			return mapping.SequenceEqual(other.mapping);

		}

		/// <summary>
		/// Folds each count as hash = (hash * 97 + count) % 50331653, so counts [1, 2] give 1, then
		/// 99.
		/// </summary>
		public override int GetHashCode() {

			int hash = 0;
			for (int i = 0; i < mapping.Length; i++) {
				hash *= 97;
				hash += mapping[i];
				hash %= 50331653;
			}
			return hash;

		}

		/// <summary>
		/// Compares the counts lexicographically in index order and returns the first difference
		/// itself, not -1 or 1.
		/// </summary>
		public int CompareTo(Assessment other) {

			for (int i = 0; i < mapping.Length; i++) {
				if (mapping[i] != other.mapping[i]) {
					return mapping[i] - other.mapping[i];
				}
			}
			return 0;

		}

		/// <summary>
		/// If either side is empty, the sizes decide. Otherwise each color's share is compared in
		/// index order, so 1 of 2 (0.5) beats 1 of 4 (0.25).
		/// </summary>
		public int CompareToRelative(Assessment other) {

			int size = Size;
			int otherSize = other.Size;
			if (size == 0 || otherSize == 0) {
				return size - otherSize;
			}

			for (int i = 0; i < mapping.Length; i++) {
				double frequency = (double)mapping[i] / size;
				double otherFrequency = (double)other.mapping[i] / otherSize;
				int comparison = frequency.CompareTo(otherFrequency);
				if (comparison != 0) {
					return comparison;
				}
			}
			return 0;

		}

		public static Assessment Aggregate(IEnumerable<Assessment> values) {

			Assessment result = new Assessment();
			foreach (Assessment value in values) {
				result.Add(value);
			}
			return result;

		}
	}

};
