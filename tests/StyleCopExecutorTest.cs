/*
 * Runs StyleCopExecutor.Main in-process against one C# file written into a fresh temporary
 * directory, then reads the XML report it writes and checks which rule IDs appear. Each test
 * instance owns the dir field, which Dispose deletes recursively. Run rewrites A.cs, appends the
 * -o report option, and asserts that every Violation element names A.cs as its Source before
 * returning the RuleId values.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zendera.SyveVel.Dotnet.StyleCopExecutor;

namespace Zendera.Tests {
    public class StyleCopExecutorTest : IDisposable {
        /// <summary>
        /// The lower-case class name a is what the settings test relies on: disabling
        /// ElementMustBeginWithUpperCaseLetter removes SA1300 from the report.
        /// </summary>
        private const string Source = "using System;\nnamespace Foo {\npublic class a {\n  public void B() { int x=1; }\n}\n}\n";

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own GUID-named
        /// directory and tests cannot see each other's files.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        private string[] Run(params string[] args) {
            File.WriteAllText(Path.Combine(dir, "A.cs"), Source);
            string report = Path.Combine(dir, "report.xml");
            // The -o option is appended after the caller's options, so the report path is always
            // passed.
            StyleCopExecutor.Main(args.Concat(new[] { "-o", report }).ToArray());
            XElement[] violations = XDocument.Load(report).Root.Elements("Violation").ToArray();
            Assert.All(violations, v => Assert.Equal(Path.Combine(dir, "A.cs"), (string)v.Attribute("Source")));
            return violations.Select(v => (string)v.Attribute("RuleId")).ToArray();
        }

        [Fact]
        public void ReportListsTheFilesViolations() {
            string[] rules = Run("-f", Path.Combine(dir, "A.cs"));

            Assert.Contains("SA1600", rules);
            Assert.Contains("SA1300", rules);
            Assert.Contains("SA1003", rules);
        }

        [Fact]
        public void SettingsFileTurnsARuleOff() {
            string settings = Path.Combine(dir, "Settings.StyleCop");
            File.WriteAllText(settings, "<StyleCopSettings Version=\"105\"><Analyzers>"
                + "<Analyzer AnalyzerId=\"StyleCop.CSharp.NamingRules\"><Rules><Rule Name=\"ElementMustBeginWithUpperCaseLetter\">"
                + "<RuleSettings><BooleanProperty Name=\"Enabled\">False</BooleanProperty></RuleSettings>"
                + "</Rule></Rules></Analyzer></Analyzers></StyleCopSettings>");

            string[] rules = Run("-s", settings, "-f", Path.Combine(dir, "A.cs"));

            Assert.DoesNotContain("SA1300", rules);
            Assert.Contains("SA1600", rules);
        }

        [Fact]
        public void FailureSetsExitCodeOne() {
            try {
                // An empty output path is used to make Main fail. The test expects Main to report
                // this by setting Environment.ExitCode to 1 rather than by throwing.
                StyleCopExecutor.Main(new[] { "-f", Path.Combine(dir, "A.cs"), "-o", "" });
                Assert.Equal(1, Environment.ExitCode);
            } finally {
                // ExitCode is process-wide, so it is reset in finally to keep it from leaking into
                // the runner's own exit status.
                Environment.ExitCode = 0;
            }
        }

        [Fact]
        public void ListFileEntriesAreJoinedToTheWorkingDirectory() {
            string list = Path.Combine(dir, "files.txt");
            // The entry has surrounding spaces and trailing blank lines. The test therefore
            // expects entries to be trimmed, blank lines skipped, and the name joined to the -w
            // directory, because Run checks for the full path in Source.
            File.WriteAllText(list, "  A.cs  \n\n");

            Assert.Contains("SA1600", Run("-l", list, "-w", dir));
        }
    }
}
