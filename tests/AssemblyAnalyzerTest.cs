/*
 * Runs the assembly analyzer's Main in-process and parses what it prints as a JSON array with one
 * object per input path. The tests check the fields of an entry for the utility library's own
 * assembly, that the --generated option adds compiler-generated nested types, and that an
 * unreadable path gives an entry of its own without stopping the paths after it. Test
 * parallelization is turned off for the whole assembly because several tests here replace the
 * process-wide Console writers.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zendera.Tests {
    public class AssemblyAnalyzerTest {
        /// <summary>
        /// Console.Out is restored in finally so that a throwing Main does not leave later tests
        /// writing into this StringWriter. Everything printed must form one JSON array, or
        /// JArray.Parse throws.
        /// </summary>
        private static JArray Analyze(params string[] args) {
            var output = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(output);
            try {
                Zendera.SyveVel.Dotnet.AssemblyAnalyzer.AssemblyAnalyzer.Main(args);
            } finally {
                Console.SetOut(original);
            }
            return JArray.Parse(output.ToString());
        }

        private static string Library => typeof(Zendera.Common.Util.String.StringUtils).Assembly.Location;

        [Fact]
        public void WritesNameVersionReferencesAndTypes() {
            JObject entry = (JObject)Analyze("--pretty", Library)[0];

            Assert.Equal(Library, (string)entry["Path"]);
            Assert.Equal("Zendera.Common.Util", (string)entry["Name"]);
            Assert.Equal("1.0.0.0", (string)entry["Version"]);
            Assert.Contains(entry["References"], r => ((string)r).StartsWith("System.Drawing,"));
            Assert.Contains(entry["Types"], t => (string)t == "Zendera.Common.Util.Review.Rating");
            Assert.Null(entry["Error"].ToObject<string>());
        }

        [Fact]
        public void GeneratedOptionAddsCompilerGeneratedTypes() {
            // Iterator and lambda classes carry CompilerGeneratedAttribute.
            JArray plain = (JArray)Analyze(Library)[0]["Types"];
            JArray all = (JArray)Analyze(Library, "--generated")[0]["Types"];

            // Nested types are listed as Outer/Inner and compiler-generated names begin with '<',
            // so '/<' picks out the generated nested types that only --generated adds.
            Assert.DoesNotContain(plain, t => ((string)t).Contains("/<"));
            Assert.Contains(all, t => ((string)t).Contains("/<SplitLines>"));
        }

        [Fact]
        public void UnreadablePathGivesPathAndErrorOnly() {
            // The missing file still gets an entry, with an error, a null Name and empty Types,
            // and the library named after it is analyzed as usual.
            JArray result = Analyze("missing.dll", Library);

            Assert.Equal(2, result.Count);
            Assert.Equal("missing.dll", (string)result[0]["Path"]);
            Assert.NotEmpty((string)result[0]["Error"]);
            Assert.Null(result[0]["Name"].ToObject<string>());
            Assert.Empty(result[0]["Types"]);
            Assert.Equal("Zendera.Common.Util", (string)result[1]["Name"]);
        }
    }
}
