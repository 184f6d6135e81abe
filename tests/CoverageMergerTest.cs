/*
 * Runs the coverage merger's Main on small coverage files, written as the XML of the coverage data
 * set into a fresh temporary directory that Dispose deletes after each test. The tests merge files
 * found in a directory tree, merge reports listed in a JSON configuration while skipping a missing
 * one, and check that each failing set of arguments makes Main return 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zendera.SyveVel.Dotnet.CoverageMerger;

namespace Zendera.Tests {
    public class CoverageMergerTest : IDisposable {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own GUID-named
        /// directory.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Every Lines row belongs to method key k1. Its coverage uses the data set's codes: 0
        /// covered, 1 partly covered, 2 not covered.
        /// </summary>
        private string WriteCoverage(string name, string methods, params (int line, int coverage)[] lines) {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "<CoverageDSPriv>" + methods
                + string.Concat(lines.Select(l => $"<Lines><MethodKeyName>k1</MethodKeyName><LnStart>{l.line}</LnStart><Coverage>{l.coverage}</Coverage></Lines>"))
                + "</CoverageDSPriv>");
            return path;
        }

        private static string Method(string key, string name) =>
            $"<Method><MethodKeyName>{key}</MethodKeyName><MethodName>{name}</MethodName><MethodFullName>N.C.{key}</MethodFullName></Method>";

        private static XElement Load(string path) => XDocument.Load(path).Root;

        [Fact]
        public void MergesNestedFilesIntoTheWorkingDirectory() {
            WriteCoverage("in/a.coverage", Method("k1", "A&#9;x"), (10, 2), (11, 0));
            WriteCoverage("in/sub/b.coverage", Method("k1", "A&#9;x") + Method("k2", "B"), (10, 1), (12, 2));
            string original = Environment.CurrentDirectory;
            // With only -d given, the merged file is written to the current directory, so the test
            // switches to dir and restores the previous directory in finally.
            Environment.CurrentDirectory = dir;
            try {
                Assert.Equal(0, Program.Main(new[] { "-d", "in", "--utf-8" }));
            } finally {
                Environment.CurrentDirectory = original;
            }

            string output = Path.Combine(dir, "mergedCoverage.xml");
            Assert.Contains("encoding=\"utf-8\"", File.ReadLines(output).First());
            XElement merged = Load(output);
            // Method k1 appears in both inputs but only once in the output. The expected name has
            // '?' where the input had a tab character reference.
            Assert.Equal(new[] { "A?x", "B" }, merged.Elements("Method").Select(m => (string)m.Element("MethodName")));
            Assert.Equal(new[] { "10:1", "11:0", "12:2" }, merged.Elements("Lines")
                .Select(l => l.Element("LnStart").Value + ":" + l.Element("Coverage").Value).OrderBy(s => s));
        }

        [Fact]
        public void JsonConfigurationSkipsAMissingReport() {
            string report = WriteCoverage("a.coverage", Method("k1", "A"), (10, 0));
            string config = Path.Combine(dir, "config.json");
            // The first entry names a report that does not exist, which is reported on standard
            // error and skipped. The second entry gives a real report and an assemblies path, so
            // Main still returns 0.
            File.WriteAllText(config, "[{\"CoverageReportPath\": \"missing.coverage\"}, {\"CoverageReportPath\": "
                + Newtonsoft.Json.JsonConvert.ToString(report) + ", \"AssembliesPath\": " + Newtonsoft.Json.JsonConvert.ToString(dir) + "}]");
            var errors = new StringWriter();
            TextWriter original = Console.Error;
            Console.SetError(errors);
            try {
                Assert.Equal(0, Program.Main(new[] { "-i", config, "-o", dir }));
            } finally {
                Console.SetError(original);
            }

            Assert.Contains("The coverage report missing.coverage does not exist (skipping report).", errors.ToString());
            Assert.Equal("A", (string)Load(Path.Combine(dir, "mergedCoverage.xml")).Element("Method").Element("MethodName"));
        }

        /// <summary>
        /// Each row must return 1: an empty configuration together with -d, a configuration whose
        /// only report is missing, a directory that does not exist, a directory holding an
        /// unreadable coverage file, an output path inside a missing directory, and an unknown
        /// option.
        /// </summary>
        [Theory]
        [InlineData("-i", "config.json", "-d", ".")]
        [InlineData("-i", "empty.json")]
        [InlineData("-d", "nothing")]
        [InlineData("-d", "corrupt")]
        [InlineData("-d", ".", "-o", "nothing/out.xml")]
        [InlineData("-d", ".", "--unknown")]
        public void FailuresReturnOne(params string[] args) {
            File.WriteAllText(Path.Combine(dir, "config.json"), "[]");
            File.WriteAllText(Path.Combine(dir, "empty.json"), "[{\"CoverageReportPath\": \"missing.coverage\"}]");
            Directory.CreateDirectory(Path.Combine(dir, "corrupt"));
            File.WriteAllText(Path.Combine(dir, "corrupt", "x.coverage"), "not xml");
            WriteCoverage("a.coverage", Method("k1", "A"), (10, 0));

            // Arguments that do not start with '-' are turned into paths inside the test
            // directory.
            Assert.Equal(1, Program.Main(args.Select(a => a.StartsWith("-") ? a : Path.Combine(dir, a)).ToArray()));
        }
    }
}
