/*
 * Pins down the edge-case behaviour of small utility helpers through direct assertions. The
 * helpers cover Ant-style glob-to-regex conversion, the anchored Pattern type, a Properties file
 * loader, LineOffsetConverter, string and path helpers, MD5 update extensions and
 * epoch-millisecond date conversion. Each test builds its own input, so the tests share no state
 * and need no ordering.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Xunit;
using Zendera.Common.Util.Cryptography;
using Zendera.Common.Util.Date;
using Zendera.Common.Util.FileSystem;
using Zendera.Common.Util.String;

namespace Zendera.Tests {
    public class TextAndFileTest {
        /// <summary>
        /// ** spans any number of directories, including none as in src/C.cs, while * and ? never
        /// cross a slash. A trailing slash matches the directory and everything below it, and a
        /// backslash counts as a separator. Passing true keeps matching case-sensitive, and ** also
        /// matches across a newline.
        /// </summary>
        [Theory]
        [InlineData("src/**/*.cs", "src/a/b/C.cs", true)]
        [InlineData("src/**/*.cs", "src/C.cs", true)]
        [InlineData("src/**/*.cs", "src/a/C.java", false)]
        [InlineData("*.cs", "a/b.cs", false)]
        [InlineData("a?c", "abc", true)]
        [InlineData("a?c", "a/c", false)]
        [InlineData("src/", "src/a/b", true)]
        [InlineData("src/", "src", true)]
        [InlineData("src\\**", "src/x", true)]
        [InlineData("*.CS", "a.cs", false)]
        [InlineData("**", "a/b\nc", true)]
        public void AntPatternsMatchWholePaths(string antPattern, string path, bool matches) {
            Assert.Equal(matches, AntPatternUtils.ConvertPattern(antPattern, true).IsMatch(path));
        }

        [Fact]
        public void PatternIsAnchoredAndCaseOptional() {
            // Pattern must match the whole input even without ^ and $. An alternation is anchored
            // as a whole, so ab|cd rejects abx.
            Assert.False(new Pattern("a.c").IsMatch("xabcx"));
            Assert.True(new Pattern("^a.c$").IsMatch("abc"));
            Assert.False(new Pattern("ab|cd").IsMatch("abx"));
            // Passing false makes the conversion case-insensitive, unlike the *.CS row in the
            // theory above.
            Assert.True(AntPatternUtils.ConvertPattern("*.CS", false).IsMatch("a.cs"));
        }

        [Fact]
        public void PropertiesSkipCommentsAndTrimQuotes() {
            string file = Path.GetTempFileName();
            // Lines starting with # or ; are comments, and a line without = is ignored. Values are
            // trimmed and lose their quotes, and only the first = splits key from value. A
            // repeated key keeps its last value, so c ends as 4.
            File.WriteAllText(file, "# a = 1\n; b = 2\n  c = \"three\"  \nurl='x=y'\nnoseparator\nc = 4\n");
            var properties = new Properties();
            try {
                properties.Load(new FileInfo(file));
            } finally {
                File.Delete(file);
            }

            Assert.Null(properties["a"]);
            Assert.Null(properties["b"]);
            Assert.Equal("4", properties["c"]);
            Assert.Equal("x=y", properties["url"]);
            Assert.Null(properties["noseparator"]);
            // The file was deleted in the finally above, so reloading shows that Load reports a
            // missing file as IOException.
            Assert.Throws<IOException>(() => properties.Load(new FileInfo(file)));
        }

        [Fact]
        public void LineOffsetConverterMapsLinesAndOffsets() {
            // \n, \r\n and a lone \r each end a line, which gives four lines starting at offsets
            // 0, 3, 7 and 10. Offsets past the end map to the last line, so 99 gives 4.
            var converter = new LineOffsetConverter("ab\ncd\r\nef\rg");

            Assert.Equal(4, converter.GetLineCount());
            Assert.Equal(new[] { 0, 3, 7, 10 }, new[] { 1, 2, 3, 4 }.Select(converter.GetOffset));
            Assert.Equal(new[] { 1, 1, 2, 3, 4, 4 }, new[] { 0, 2, 3, 9, 10, 99 }.Select(converter.GetLine));
            Assert.False(converter.IsValidLine(5));
            // A line outside 1 to GetLineCount, or a negative offset, throws ArgumentException. An
            // empty text still counts as one line.
            Assert.Throws<ArgumentException>(() => converter.GetOffset(5));
            Assert.Throws<ArgumentException>(() => converter.GetLine(-1));
            Assert.Equal(1, new LineOffsetConverter("").GetLineCount());
        }

        [Fact]
        public void StringUtilsHelpers() {
            // \r\n counts as one break, and the empty piece after the final \n is dropped. A null
            // string yields an empty result instead of throwing.
            Assert.Equal(new[] { "a", "", "b" }, "a\n\r\nb\n".SplitLines());
            Assert.Empty(((string)null).SplitLines());
            Assert.Equal("flow", StringUtils.LongestCommonPrefix("flower", "flow"));
            Assert.Equal("ing", StringUtils.LongestCommonSuffix("ring", "sing"));
            Assert.Equal("cba", StringUtils.Reverse("abc"));
            Assert.Equal("0FA0", new byte[] { 0x0F, 0xA0 }.EncodeAsHex());
            // GetBytes yields two bytes for ä, and null round-trips to null.
            Assert.Equal("äß", StringUtils.FromBytes(StringUtils.GetBytes("äß")));
            Assert.Equal(2, StringUtils.GetBytes("ä").Length);
            Assert.Null(StringUtils.FromBytes(StringUtils.GetBytes(null)));
            // The affix comes first and the input second. StripPrefix returns the input unchanged
            // when the prefix is absent.
            Assert.Equal("Foo", StringUtils.StripSuffix("_Test", "Foo_Test"));
            Assert.Equal("Foo", StringUtils.StripPrefix("x.", "x.Foo"));
            Assert.Equal("Foo", StringUtils.StripPrefix("y.", "Foo"));
        }

        [Fact]
        public void FileSystemUtilsSplitsPaths() {
            // GetName ignores a trailing separator and accepts both / and \. ToUnixPath also trims
            // surrounding spaces, and a bare root has no name, so GetName throws
            // InvalidOperationException.
            Assert.Equal("b", FileSystemUtils.GetName("a/b/"));
            Assert.Equal("f.txt", FileSystemUtils.GetName("C:\\dir\\f.txt"));
            Assert.Equal("C:\\dir", FileSystemUtils.GetPathWithoutName("C:\\dir\\f.txt"));
            Assert.Equal("a/b", FileSystemUtils.ToUnixPath(" a\\b "));
            Assert.Equal("a\\b", FileSystemUtils.ToWindowsPath("a/b"));
            Assert.Throws<InvalidOperationException>(() => FileSystemUtils.GetName("/"));
        }

        [Fact]
        public void MD5UtilsHashesUpdatesInOrder() {
            using (MD5 md5 = MD5.Create()) {
                // The string, single-byte and byte-array Update overloads feed one hash in call
                // order. Calculate then finishes it, so the digest equals hashing the three
                // characters as one sequence.
                md5.Update("a");
                md5.Update((byte)'b');
                md5.Update(new byte[] { (byte)'c' });
                Assert.Equal("900150983CD24FB0D6963F7D28E17F72", md5.Calculate().EncodeAsHex());
            }
        }

        [Fact]
        public void DateUtilConvertsMillisecondsSinceTheEpoch() {
            // Timestamps are milliseconds since the Unix epoch in UTC. DateTimeToTimestamp
            // truncates, so 9999 ticks, just under one millisecond, are dropped and 1000 remains.
            // A local time round-trips to the same instant expressed in UTC.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc), DateUtil.TimestampToDateTime(1000));
            Assert.Equal(1000, DateUtil.DateTimeToTimestamp(new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc).AddTicks(9999)));
            DateTime local = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Local);
            Assert.Equal(local.ToUniversalTime(), DateUtil.TimestampToDateTime(DateUtil.DateTimeToTimestamp(local)));
        }
    }
}
