/*
 * Exercises the two traffic-light colour enums and the Assessment class that counts colours. The
 * Assessment enum's extensions map names both ways and throw for an undefined value, while the
 * Review extensions fall back to dark grey and treat a null name as no colour. Assessment keeps a
 * count per colour, reports a dominant and a most frequent colour, prints its counts in a fixed
 * colour order, and compares assessments both by absolute counts and by proportions.
 */
using System;
using Xunit;
using Zendera.Common.Util.Assessment;
using Zendera.Common.Util.Color;
using Review = Zendera.Common.Util.Review;

namespace Zendera.Tests {
    public class AssessmentTest {
        /// <summary>
        /// Array.ForEach takes the one-argument Add as its action, so each listed colour adds one
        /// count and repeated colours add up.
        /// </summary>
        private static Assessment Of(params ETrafficLightColor[] colors) {
            var assessment = new Assessment();
            Array.ForEach(colors, assessment.Add);
            return assessment;
        }

        [Fact]
        public void ColourNamesValuesAndDrawingColours() {
            Assert.Equal(("RED", "Red"), (ETrafficLightColor.Red.GetName(), ETrafficLightColor.Red.GetRegularName()));
            // GetNames lists the upper-case names in enum order, with BASELINE and UNKNOWN last,
            // and ValueOf accepts a lower-case name and gives null for an unknown one.
            Assert.Equal(new[] { "RED", "ORANGE", "YELLOW", "GREEN", "BASELINE", "UNKNOWN" }, ETrafficLightColorExtension.GetNames());
            Assert.Equal(ETrafficLightColor.Yellow, "yellow".ValueOf());
            Assert.Null("purple".ValueOf());
            Assert.Equal(ECCSMColor.Red, ETrafficLightColor.Red.GetColor());
            Assert.Equal(System.Drawing.Color.Orange, ETrafficLightColor.Orange.GetColor());
            // An undefined enum value makes the Assessment GetColor throw, whereas the Review
            // GetColor below returns DarkGrey for the same input.
            Assert.Throws<NotSupportedException>(() => ((ETrafficLightColor)99).GetColor());

            Assert.Equal(Review.ETrafficLightColor.Green, Review.ETrafficLightColorExtension.ValueOf("GREEN"));
            Assert.Null(Review.ETrafficLightColorExtension.ValueOf(null));
            Assert.Equal(ECCSMColor.DarkGrey, Review.ETrafficLightColorExtension.GetColor((Review.ETrafficLightColor)99));
            Assert.Equal("BASELINE", Review.ETrafficLightColorExtension.GetName(Review.ETrafficLightColor.Baseline));
            // In the Review ordering Green wins over Red, and Unknown wins over Baseline.
            Assert.Equal(Review.ETrafficLightColor.Green, Review.ETrafficLightColorExtension.GetDominantRating(Review.ETrafficLightColor.Red, Review.ETrafficLightColor.Green));
            Assert.Equal(Review.ETrafficLightColor.Unknown, Review.ETrafficLightColorExtension.GetDominantRating(Review.ETrafficLightColor.Unknown, Review.ETrafficLightColor.Baseline));
        }

        [Fact]
        public void CountsGiveDominantAndMostFrequentColourAndText() {
            var assessment = new Assessment(ETrafficLightColor.Yellow);
            assessment.Add(ETrafficLightColor.Green, 2);
            assessment.Add(ETrafficLightColor.Red);

            // Size is the total of all counts: the constructor's Yellow, two Greens and one Red
            // make 4.
            Assert.Equal(4, assessment.Size);
            Assert.Equal(2, assessment.GetColorFrequency(ETrafficLightColor.Green));
            Assert.Equal(ETrafficLightColor.Red, assessment.GetDominantColor());
            Assert.Equal(ETrafficLightColor.Green, assessment.GetMostFrequentColor());
            // ToString prints abbreviated counts in the order G, Y, R, B, whatever order they were
            // added in. An assessment holding a single colour prints its full name instead, and an
            // empty one prints an empty string.
            Assert.Equal("[G: 2, Y: 1, R: 1]", assessment.ToString());
            assessment.Add(ETrafficLightColor.Baseline, 2);
            Assert.Equal("[G: 2, Y: 1, R: 1, B: 2]", assessment.ToString());
            // On a tie the lower enum value wins.
            Assert.Equal(ETrafficLightColor.Yellow, Of(ETrafficLightColor.Yellow, ETrafficLightColor.Green).GetMostFrequentColor());

            Assert.Equal("GREEN", new Assessment(ETrafficLightColor.Green).ToString());
            Assert.Equal("", new Assessment().ToString());
            // An empty assessment reports Unknown for both colour queries, and Add rejects a
            // negative count.
            Assert.Equal(ETrafficLightColor.Unknown, new Assessment().GetDominantColor());
            Assert.Equal(ETrafficLightColor.Unknown, new Assessment().GetMostFrequentColor());
            Assert.Throws<ArgumentException>(() => new Assessment().Add(ETrafficLightColor.Red, -1));
        }

        [Fact]
        public void ComparisonEqualityAndAggregation() {
            var one = new Assessment(ETrafficLightColor.Green);
            var two = new Assessment(ETrafficLightColor.Green);
            two.Add(ETrafficLightColor.Green);
            var half = Of(ETrafficLightColor.Green, ETrafficLightColor.Red);
            var quarters = Assessment.Aggregate(new[] { half, half });

            // One Green compares below two Greens, and Green plus Red compares above one Green.
            Assert.True(one.CompareTo(two) < 0);
            Assert.True(half.CompareTo(one) > 0);
            // CompareToRelative compares proportions: the all-green one and two are equal, half
            // and quarters share the same 1:1 split, and an empty assessment compares below one.
            Assert.Equal(0, one.CompareToRelative(two));
            Assert.Equal(0, half.CompareToRelative(quarters));
            Assert.True(half.CompareToRelative(one) > 0);
            Assert.True(new Assessment().CompareToRelative(one) < 0);
            // Aggregate sums the counts of its inputs, so two copies of half give a Size of 4, and
            // an empty array gives an empty assessment.
            Assert.Equal(4, quarters.Size);
            // Equality and hash codes do not depend on the order in which colours were added, but
            // one and two differ because their counts differ.
            Assert.Equal(half, Of(ETrafficLightColor.Red, ETrafficLightColor.Green));
            Assert.Equal(half.GetHashCode(), Of(ETrafficLightColor.Red, ETrafficLightColor.Green).GetHashCode());
            Assert.NotEqual(one, two);
            Assert.Equal(0, Assessment.Aggregate(new Assessment[0]).Size);
        }
    }
}
