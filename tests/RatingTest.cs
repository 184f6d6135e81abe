/*
 * Checks the rating tag that marks a source file with a reviewed colour and a hash of its content,
 * running every case through both the Assessment and the Review Rating classes. Read returns the
 * actual rating, the stored colour and the expected hash, optionally with a forced colour; Update
 * rewrites the tag. A rating holds only while the tag's colour and hash match the code.
 * Whitespace, text before the package line and text between dollar signs do not affect the hash,
 * and each language wraps the tag in its own comment syntax.
 */
using System;
using Xunit;
using Zendera.Common.Util.Assessment;
using A = Zendera.Common.Util.Assessment;

namespace Zendera.Tests {
    using Zendera.Common.Util.Review;

    /// <summary>
    /// Runs the same cases through Assessment.Rating and Review.Rating.
    /// </summary>
    public class RatingTest {
        /// <summary>
        /// The tag says GREEN with hash 0, which does not match the content, so the actual rating
        /// is Red while the stored one is Green.
        /// </summary>
        private const string Tagged = "// @SyveVel.Rating GREEN Hash: 0\nclass A {\n  int x = 1;\n}\n";

        private static (string actual, string stored, string hash) Read(string kind, string content, string forced = null) {
            if (kind == "Review") {
                // The Review enum is parsed from the Pascal-case name, while the Assessment path
                // uses ValueOf on the same string. When a colour is forced, it replaces the stored
                // colour in the expected hash.
                var rating = new Rating(content, forced == null ? (ETrafficLightColor?)null : (ETrafficLightColor)Enum.Parse(typeof(ETrafficLightColor), forced));
                return (rating.ActualRating.ToString(), rating.StoredRating?.ToString(), rating.ExpectedHash);
            }
            var other = new A.Rating(content, forced?.ValueOf());
            return (other.ActualRating.ToString(), other.StoredRating?.ToString(), other.ExpectedHash);
        }

        private static string Update(string kind, string content, string color) {
            return kind == "Review"
                ? Rating.UpdateRating(content, (ETrafficLightColor)Enum.Parse(typeof(ETrafficLightColor), color))
                : A.Rating.UpdateRating(content, color.ValueOf().Value);
        }

        [Theory]
        [InlineData("Assessment")]
        [InlineData("Review")]
        public void UpdatedTagReadsBackUntilTheCodeIsEdited(string kind) {
            Assert.Equal(("Red", "Green"), (Read(kind, Tagged).actual, Read(kind, Tagged).stored));

            string updated = Update(kind, Tagged, "Yellow");

            // UpdateRating writes the upper-case colour together with the hash expected for that
            // colour, which is the hash that reading the old content with that colour forced
            // gives.
            Assert.StartsWith("// @SyveVel.Rating YELLOW Hash: " + Read(kind, Tagged, "Yellow").hash + "\n", updated);
            Assert.Equal("Yellow", Read(kind, updated).actual);
            // Changing only whitespace keeps the Yellow rating, while changing the code or the
            // colour in the tag makes the hash mismatch, so the rating falls back to Red.
            Assert.Equal("Yellow", Read(kind, updated.Replace("  int x = 1;", "\tint   x=1;")).actual);
            Assert.Equal("Red", Read(kind, updated.Replace("x = 1", "x = 2")).actual);
            Assert.Equal("Red", Read(kind, updated.Replace("YELLOW", "GREEN")).actual);
        }

        [Theory]
        [InlineData("Assessment")]
        [InlineData("Review")]
        public void ForcedRatingReplacesTheStoredColourInTheHash(string kind) {
            string green = Update(kind, Tagged, "Green");

            var forced = Read(kind, green, "Orange");

            Assert.Equal(("Red", "Orange"), (forced.actual, forced.stored));
            // The forced Orange becomes the stored colour and goes into the hash, so the expected
            // hash differs from the one for the written Green, and the actual rating is Red.
            Assert.NotEqual(Read(kind, green).hash, forced.hash);
        }

        [Theory]
        [InlineData("Assessment")]
        [InlineData("Review")]
        public void PackageLineResetsAndDollarTextIsLeftOut(string kind) {
            // Editing the comment before the package line or the text between the dollar signs
            // leaves the hash unchanged, while renaming a variable changes it. The tag's hash is
            // empty and does not match, so the rating is Red.
            string content = "// before\npackage p;\nstring s = \"$Revision: 1$\";\n// @SyveVel.Rating RED Hash:\n";

            string hash = Read(kind, content).hash;

            Assert.Equal(hash, Read(kind, content.Replace("before", "edited")).hash);
            Assert.Equal(hash, Read(kind, content.Replace("Revision: 1", "Revision: 2")).hash);
            Assert.NotEqual(hash, Read(kind, content.Replace("string s", "string t")).hash);
            Assert.Equal("Red", Read(kind, content).actual);
        }

        [Theory]
        [InlineData("Assessment")]
        [InlineData("Review")]
        public void ContentWithoutTagIsRedAndNotUpdated(string kind) {
            // Without a tag the rating is Red with no stored colour, and UpdateRating returns null
            // rather than adding a tag.
            Assert.Equal(("Red", (string)null), (Read(kind, "class A {}").actual, Read(kind, "class A {}").stored));
            Assert.Null(Update(kind, "class A {}", "Green"));
        }

        /// <summary>
        /// C and C# wrap the tag in a review element inside a line comment, the markup languages
        /// use an XML comment, CSS a block comment, SQL a double-dash comment, and Other gets the
        /// bare tag.
        /// </summary>
        [Theory]
        [InlineData(EProgrammingLanguage.C, "// <review>@SyveVel.Rating RED Hash: 123</review>")]
        [InlineData(EProgrammingLanguage.CSharp, "// <review>@SyveVel.Rating RED Hash: 123</review>")]
        [InlineData(EProgrammingLanguage.HTML, "<!-- @SyveVel.Rating RED Hash: 123 -->")]
        [InlineData(EProgrammingLanguage.HTMLX, "<!-- @SyveVel.Rating RED Hash: 123 -->")]
        [InlineData(EProgrammingLanguage.XAML, "<!-- @SyveVel.Rating RED Hash: 123 -->")]
        [InlineData(EProgrammingLanguage.XML, "<!-- @SyveVel.Rating RED Hash: 123 -->")]
        [InlineData(EProgrammingLanguage.CSS, "/* @SyveVel.Rating RED Hash: 123 */")]
        [InlineData(EProgrammingLanguage.SQL, "-- @SyveVel.Rating RED Hash: 123")]
        [InlineData(EProgrammingLanguage.Other, "@SyveVel.Rating RED Hash: 123")]
        public void TemplatesWrapTheTagInTheLanguagesComment(EProgrammingLanguage language, string expected) {
            Assert.Equal(expected, Templates.GetRatingTemplateForLanguage(language));
        }

        [Fact]
        public void TemplatesRejectAnUnlistedLanguage() {
            // A value outside the enum is rejected with ArgumentException rather than given a
            // default template.
            Assert.Throws<ArgumentException>(() => Templates.GetRatingTemplateForLanguage((EProgrammingLanguage)99));
        }
    }
}
