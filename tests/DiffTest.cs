/*
 * Checks that a delta computed between two character lists patches either list into the other,
 * including empty and identical inputs. It also checks that a limit on the computation yields a
 * smaller delta that covers only prefixes of both lists, and that patching a list of the wrong
 * length throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zendera.Common.Util.Algo;

namespace Zendera.Tests {
    public class DiffTest {
        private static List<char> Chars(string s) => s.ToList();

        [Theory]
        [InlineData("abcabba", "cbabac")]
        [InlineData("", "abc")]
        [InlineData("abc", "")]
        [InlineData("same", "same")]
        public void PatchesGiveBackTheOtherList(string a, string b) {
            Delta<char> delta = Diff<char>.ComputeDelta(Chars(a), Chars(b));

            Assert.Equal(b, new string(delta.ForwardPatch(Chars(a)).ToArray()));
            Assert.Equal(a, new string(delta.BackwardPatch(Chars(b)).ToArray()));
            Assert.Equal((a.Length, b.Length), (delta.N, delta.M));
        }

        [Fact]
        public void LimitedDeltaPatchesTheShortenedPrefixes() {
            List<char> a = Chars("abcdefghij"), b = Chars("axcyezghwj");

            Delta<char> full = Diff<char>.ComputeDelta(a, b);
            Delta<char> limited = Diff<char>.ComputeDelta(a, b, 2);

            // The full delta between these ten-character lists has size 8. With limit 2 the delta
            // is smaller and covers only the first N items of a and the first M items of b, which
            // it patches into each other in both directions.
            Assert.Equal(8, full.Size);
            Assert.True(limited.Size < full.Size);
            Assert.True(limited.N < a.Count);
            Assert.Equal(b.Take(limited.M), limited.ForwardPatch(a.Take(limited.N).ToList()));
            Assert.Equal(a.Take(limited.N), limited.BackwardPatch(b.Take(limited.M).ToList()));
        }

        [Fact]
        public void PatchOfAListOfTheWrongSizeThrows() {
            Delta<char> delta = Diff<char>.ComputeDelta(Chars("abc"), Chars("ab"));

            Assert.Throws<ArgumentException>(() => delta.ForwardPatch(Chars("ab")));
            Assert.Throws<ArgumentException>(() => delta.BackwardPatch(Chars("abc")));
        }
    }
}
