namespace Zendera.Common.Util.Assessment {
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;
    using Zendera.Common.Util.Cryptography;
    using Zendera.Common.Util.String;

    /// <summary>
    /// Checks the files for trafficlight tags and computes the hash value.
    /// 
    /// </summary>
    public class Rating {
        /// <summary>
        /// This text must stay the same as the literal in RatingPattern and in ConstructRatingTag.
        /// The check here is case-sensitive, unlike the regex.
        /// </summary>
        private const string RatingTag = "@SyveVel.Rating";

        /// <summary>
        /// Defines a regex to match one or more trafficlight colours
        /// </summary>
        private static readonly string ColorsRegex = string.Join("|", ETrafficLightColorExtension.GetNames());

        /// <summary>
        /// Defines a regex to match against rating tags.
        /// 
        /// </summary>
        public static readonly Regex RatingPattern = new Regex(@"(@SyveVel.Rating) +(" + ColorsRegex + ") +Hash:? *([a-fA-F0-9]*)",
                                                        RegexOptions.IgnoreCase);

        /// <summary>
        /// the regex that resets the hash value for a new object
        /// </summary>
        private static readonly Regex ResetPattern = new Regex(@"^package .*;$");

        /// <summary>
        /// the stored hash from the file
        /// </summary>
        private string storedHash;

        /// <summary>
        /// Constructor. Version for a single string which is divided into lines
        /// </summary>
        /// <param name="content">
        /// File content into which the rating tag should be inserted (can be null to
        /// not update the content by this).
        /// </param>
        public Rating(string content)
            : this(StringUtils.SplitLines(content)) {
        }

        /// <summary>
        /// Constructor. Version for a single string which is divided into lines
        /// </summary>
        /// <param name="content">
        /// File content into which the rating tag should be inserted (can be null to
        /// not update the content by this).
        /// </param>
        /// <param name="forcedRating">
        /// Forces the given rating on the resource.
        /// </param>
        public Rating(string content, ETrafficLightColor? forcedRating)
            : this(StringUtils.SplitLines(content), forcedRating) {
        }

        /// <summary>
        /// {@inheritDoc}
        /// 
        /// </summary>
        public Rating(IEnumerable<string> lines)
            : this(lines, null) {
        }

        /// <summary>
        /// {@inheritDoc}
        /// 
        /// </summary>
        public Rating(IEnumerable<string> lines, ETrafficLightColor? forcedRating) {
            using (MD5 md5 = MD5.Create()) {
                md5.Initialize();

                foreach (var line in lines) {
                    // Only the first tag line is parsed; once StoredRating is set, later tag lines
                    // reach UpdateHash, which skips them because they contain RatingTag.
                    if (StoredRating == null && CheckRating(line)) {
                        continue;
                    }

                    UpdateHash(line, md5);
                }

                // A forced rating replaces the colour but keeps storedHash from the file. The
                // file's hash then stays valid only if it was computed for the forced colour.
                if (forcedRating != null) {
                    StoredRating = forcedRating;
                }

                // The colour name is hashed last, so the same text gives a different hash for each
                // colour.
                if (StoredRating != null) {
                    /* Always compute the hash including the rating to avoid
                        * situations with an existing rating tag, where the rating
                        * has been changed but not the hash and hash value is coincidentally
                        * correct (this could happen by accumulating hash values for
                        * changed traffic light colors!).
                        */
                    MD5Utils.Update(md5, StoredRating.Value.GetName());
                }

                ExpectedHash = StringUtils.EncodeAsHex(MD5Utils.Calculate(md5));
            }
        }

        /// <summary>
        /// Get effective rating. Red is returned if no valid rating is available.
        /// 
        /// </summary>
        public ETrafficLightColor ActualRating {
            get {
                // A missing tag, a missing hash or a hash that does not match all give Red.
                if (StoredRating == null || !IsValidRating()) {
                    return ETrafficLightColor.Red;
                }

                return (ETrafficLightColor)StoredRating;
            }
        }

        /// <summary>
        /// Returns the stored rating of the ressource. This method is mainly
        /// for testing purpose. In general you should use <see cref="ActualRating"/>.
        /// </summary>
        public ETrafficLightColor? StoredRating { get; private set; }

        /// <summary>
        /// Returns the hash value which was actually calculated for the resource
        /// </summary>
        public string ExpectedHash { get; private set; }

        /// <summary>
        /// checks if the line contains a trafficlight tag and if so, uses its value.
        /// </summary>
        private bool CheckRating(string line) {
            Match match = RatingPattern.Match(line);
            if (!match.Success) {
                return false;
            }

            // The colour group is matched ignoring case, so ValueOf receives the text exactly as
            // it appears in the file.
            StoredRating = match.Groups[2].Value.ValueOf();
            storedHash = match.Groups[3].Value;

            return true;
        }

        /// <summary>
        /// Updates the md5 hash value with the current line. The algorithm is:
        /// <para>
        /// 1. Lines containing the rating tag are ignored.
        /// </para>
        /// <para>
        /// 2. A line matching the reset pattern restarts the hash computation.
        /// </para>
        /// <para>
        /// 3. Characters &lt;= 0x20 and &gt;= 0x80 are completely skipped.
        /// </para>
        /// <para>
        /// 4. Characters between dollar signs are completely skipped. If there is
        /// an odd number of dollar signs, the rest of the line is ignored.
        /// </para>
        /// </summary>
        private void UpdateHash(string line, MD5 md5) {
            if (line.Contains(RatingTag)) {
                return;
            }

            if (ResetPattern.IsMatch(line)) {
                // Restarting the digest drops everything hashed so far, so only the lines after
                // the last matching line, plus the colour, decide the hash.
                md5.Initialize();
                return;
            }

            bool quotes = false;

            foreach (char c in line) {
                // The flag is local to each line, so an odd number of dollar signs hides only the
                // rest of that line. For example, "a$b$c$d" hashes only "a" and "c".
                if (c == '$') {
                    quotes = !quotes;
                    continue;
                }

                if (quotes == false) {
                    // Spaces, control characters, line breaks and non-ASCII characters are
                    // skipped, so reformatting or changing line endings keeps the hash. Everything
                    // kept is below 0x80, so it fits in a single byte.
                    if (c > 0x20 && c < 0x80) {
                        MD5Utils.Update(md5, Convert.ToByte(c));
                    }
                }
            }
        }

        /// <summary>
        /// Checks if the hash value stored in the resource is the same as the hash
        /// value computed by actually scanning the resource. If there is no
        /// hash value stored in the resource, it is automatically invalid!
        /// </summary>
        private bool IsValidRating() {
            // The comparison ignores case, so upper-case hex digits in the file still match the
            // hex from EncodeAsHex. A tag with "Hash:" but no digits stores an empty string, which
            // never matches.
            return storedHash != null && storedHash.Equals(ExpectedHash, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// <para>
        /// Updates a file content with a new rating (returnes null if
        /// there is no rating). The algorithm is:
        /// </para>
        /// <para>
        /// 1. Compute the hash of the content with the new rating.
        /// </para>
        /// <para>
        /// 2. Replace the first rating tag with a new one.
        /// </para>
        /// </summary>
        /// <param name="content">
        /// File content into which the rating tag should be inserted
        /// </param>
        /// <param name="newColor">
        /// New traffic light color
        /// </param>
        public static string UpdateRating(string content, ETrafficLightColor newColor) {
            // Content without a tag gives null; no tag is inserted.
            if (!RatingPattern.IsMatch(content)) {
                return null;
            }

            // The hash is computed with newColor forced. The existing tag line is left out of the
            // hash, so the rewritten tag verifies as newColor when read back.
            string newRatingTag = ConstructRatingTag(newColor, new Rating(content, newColor).ExpectedHash);
            // Only the first match is replaced, which is the same tag the constructor reads.
            return RatingPattern.Replace(content, newRatingTag, 1);
        }

        /// <summary>
        /// Constructs a rating tag
        /// </summary>
        public static string ConstructRatingTag(ETrafficLightColor color, string hash) {
            // This format must keep matching RatingPattern, or the new tag could not be read back
            // and UpdateRating could not find it again.
            return "@SyveVel.Rating " + color.GetName() + " Hash: " + hash;
        }
    }
}
