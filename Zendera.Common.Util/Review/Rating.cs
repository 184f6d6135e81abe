using System;
using System.Text.RegularExpressions;

using Zendera.Common.Util.Assessment;
using Zendera.Common.Util.Cryptography;
using Zendera.Common.Util.String;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Zendera.Common.Util.Review {
	/// <summary>
	/// Type calculating and storing traffic rating tags.
	/// 
	/// The rating tag in its long version looks like this:
	/// @SyveVel.Rating COLOR Hash: HASH_VALUE
	/// 
	/// To calculate the hash value, the MD5 algorithm is used to compute hash values of every character
	/// of the maintained code. The hash value of the rating tag is ignored.
	/// </summary>
	public class Rating {

		/// <summary>
		/// The start of the rating tag, which is always fixed.
		/// </summary>
		public const string RatingTag = "@SyveVel.Rating";

		/// <summary>
		/// The names of all traffic light colors as alternatives of a regular expression.
		/// </summary>
		private static readonly string ColorsRegex = string.Join("|", ETrafficLightColorExtension.GetNames());

		/// <summary>
		/// The pattern to identify rating tags in short or long version.
		/// </summary>
		public static readonly Regex RatingPattern = new Regex(string.Format("({0}) +({1}) +Hash:? *([a-fA-F0-9]*)",
			RatingTag, ColorsRegex), RegexOptions.IgnoreCase);

		/// <summary>
		/// The pattern to identify a Java package statement to reset hash calculation when encountered.
		/// </summary>
		private static readonly Regex ResetPattern = new Regex("^package .*;$");


		/// <summary>
		/// The stored hash value if there is a valid rating tag of the long version.
		/// </summary>
		private string storedHash;

		/// <summary>
		/// The stored hash value in the long version of the rating tag as expected by the current version of the QI.
		/// </summary>
		public string ExpectedHash { get; private set; }

		/// <summary>
		/// Same as {@link #storedRating}, but returns RED when stored rating is missing or hash is invalid.
		/// </summary>
		public ETrafficLightColor ActualRating {
			// A missing tag or a stored hash that does not match the recomputed one both yield
			// Red, so an edited file loses its rating.
			get {
				if (!StoredRating.HasValue || !IsValidRating()) {
					return ETrafficLightColor.Red;
				}
				return StoredRating.Value;
			}
		}

		/// <summary>
		/// The rating as parsed from the file or null if no rating was found. If this is
		/// non-null, the hash and rating might not be consistent.
		/// </summary>
		public ETrafficLightColor? StoredRating { get; private set; }

		/// <summary>
		/// Constructor for parsing long version rating tags. Uses {@link #ratingPattern} for parsing. Final statement does not hold
		/// in case of mixed short and long version.
		/// </summary>
		/// <param name="content">Content of the file.</param>
		public Rating(string content) : this(content.SplitLines()) {
		}

		/// <summary>
		/// Constructor for parsing long version rating tags. Uses {@link #ratingPattern} for parsing. Final statement does not hold
		/// in case of mixed short and long version. Uses forcedRating to update the long version tag, where provided.
		/// </summary>
		/// <param name="content">Content the file.</param>
		/// <param name="forcedRating">A rating value which overwrites the rating as stored in the file.</param>
		public Rating(string content, ETrafficLightColor? forcedRating) : this(content.SplitLines(), forcedRating) {
		}

		/// <summary>
		/// Constructor for parsing long version rating tags. Uses {@link #ratingPattern} for parsing. Final statement does not hold
		/// in case of mixed short and long version.
		/// </summary>
		/// <param name="lines">Source code of the file.</param>
		public Rating(IEnumerable<string> lines) : this(lines, null) {
		}

		/// <summary>
		/// Constructor for parsing long version rating tags. Uses {@link #ratingPattern} for parsing. Final statement does not hold
		/// in case of mixed short and long version. Uses forcedRating to update the long version tag, where provided.
		/// </summary>
		/// <param name="lines">Source code of the file.</param>
		/// <param name="forcedRating">A rating value which overwrites the rating as stored in the file.</param>
		public Rating(IEnumerable<string> lines, ETrafficLightColor? forcedRating) {
			// One MD5 instance spans all lines; the rating name is appended last, so the same code
			// with a different color gives a different hash.
			using (MD5 md5 = MD5.Create()) {
				md5.Initialize();

				foreach (string line in lines) {
					// Only the first matching tag line is parsed; later tags are still skipped by
					// the hash but do not change the rating.
					if (!StoredRating.HasValue) {
						RetrieveRatingFromLine(line);
					}

					UpdateHash(line, md5);
				}

				// A forced rating replaces the parsed one before it is appended to the hash, which
				// lets UpdateRating compute the hash for the new color.
				if (forcedRating.HasValue) {
					// setting of the stored rating deactivates grabbing rating from content
					StoredRating = forcedRating;
				}

				if (StoredRating.HasValue) {
					md5.Update(StoredRating.Value.GetName());
				}

				ExpectedHash = md5.Calculate().EncodeAsHex();
			}
		}

		/// <summary>
		/// Retrieves rating and hash from a line if it contains rating information.
		/// </summary>
		/// <param name="line"></param>
		private void RetrieveRatingFromLine(string line) {
			Match lineMatcher = RatingPattern.Match(line);
			if (lineMatcher.Success) {
				// Group 2 is the color name and group 3 the hex hash, which may be empty for the
				// short form "@SyveVel.Rating GREEN Hash:".
				StoredRating = ETrafficLightColorExtension.ValueOf(lineMatcher.Groups[2].Value);
				storedHash = lineMatcher.Groups[3].Value;
			}
		}

		/// <summary>
		/// Updates the hash that is calculated for the given line depending on the type of file.
		/// </summary>
		private void UpdateHash(string line, MD5 md5) {
			// Any line containing the tag text, in any letter case as the pattern reads it, is
			// skipped entirely, so other code on the tag line never affects the hash.
			if (line.IndexOf(RatingTag, StringComparison.OrdinalIgnoreCase) >= 0) {
				// ignore the tag line for the hash calculation
				return;
			}

			// Everything hashed before the package line is discarded, so changes above it do not
			// invalidate the rating.
			if (ResetPattern.IsMatch(line)) {
				// for java files the first package statement resets the hash calculation
				md5.Initialize();
				return;
			}

			// Characters between a pair of '$' are skipped, and the state resets on each line, so
			// an unpaired '$' only hides the rest of its own line.
			bool inString = false;

			foreach (char c in line) {

				// ASCII characters 32-127 are the normal characters with a 7 bit encoding, < 32 are the control characters
				// (https://sv.wikipedia.org/wiki/ASCII)
				if (c == '$') {
					inString = !inString;
				}
				else if (!inString && c > 32 && c < 128) {
					// Only printable ASCII above space is hashed, so whitespace, control
					// characters and non-ASCII text never change the hash; for example "a = b" and
					// "a=b" hash alike.
					md5.Update(Convert.ToByte(c));
				}

			}
		}

		/// <summary>
		/// Determines whether the stored hash value matches the expected hash value, which results from calculation.
		/// </summary>
		private bool IsValidRating() {
			// The comparison ignores case because the pattern accepts upper or lower case hex
			// digits.
			return storedHash != null && storedHash.Equals(ExpectedHash, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		///  Updates the rating tag in the content that is given with the given value.
		///  Returns null if no tag is existing yet.
		/// </summary>
		public static string UpdateRating(string content, ETrafficLightColor newColor) {
			// Without an existing tag nothing is inserted; the caller gets null and must add the
			// tag itself.
			if (!RatingPattern.IsMatch(content)) {
				return null;
			}

			// The old tag line is excluded from hashing, so the hash depends only on the code and
			// the new color.
			string hash = new Rating(content, newColor).ExpectedHash;
			var ratingComment = ConstructRatingTag(newColor, hash);
			// Only the first tag is replaced, matching the first tag that the constructor reads.
			return RatingPattern.Replace(content, ratingComment, 1);
		}

		/// <summary>
		/// Creates a rating tag with the given rating and hash.
		/// </summary>
		public static string ConstructRatingTag(ETrafficLightColor color, string hash) {
			return string.Format("{0} {1} Hash: {2}", RatingTag, color.GetName(), hash);
		}
	}
}
