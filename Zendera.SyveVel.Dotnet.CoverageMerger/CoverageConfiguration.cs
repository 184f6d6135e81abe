/*
 * Describes one coverage report to merge, with an optional directory for its assemblies. It builds
 * the list of these either from a JSON file or by searching a directory tree for .coverage files.
 * CoverageMerger later calls IsValid on each entry and skips the ones that fail.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zendera.Common.Util.Log;
using Newtonsoft.Json;

namespace Zendera.SyveVel.Dotnet.CoverageMerger {
    class CoverageConfiguration {
        private const string CoverageFilenamePattern = "*.coverage";

        public string CoverageReportPath { get; set; }

        public string AssembliesPath { get; set; }

        public static IEnumerable<CoverageConfiguration> FromOptions(CommandLineOptions options) {
            return options.HasJson()
                ? FromJson(options.InputFile)
                : FromPath(options.CoverageDirectory);
        }

        private static IEnumerable<CoverageConfiguration> FromPath(string coverageDirectory) {
            IEnumerable<CoverageConfiguration> configurations;
            try {
                // The search includes subdirectories, and entries found this way never have
                // AssembliesPath set.
                configurations = Directory
                    .EnumerateFiles(coverageDirectory, CoverageFilenamePattern, SearchOption.AllDirectories)
                    .Select(file => new CoverageConfiguration() { CoverageReportPath = file });
            } catch (IOException e) {
                throw new ExecutionException("Could not scan input directory for coverage files.", e);
            }
            return configurations;
        }

        public static IEnumerable<CoverageConfiguration> FromJson(string inputFile) {
            string json = File.ReadAllText(inputFile);
            // The JSON must be an array of objects keyed by the property names, e.g.
            // [{"CoverageReportPath": "a.coverage", "AssembliesPath": "bin"}].
            return JsonConvert.DeserializeObject<List<CoverageConfiguration>>(json);
        }

        /// <summary>
        /// It logs the reason and returns false instead of throwing, so one bad entry does not stop
        /// the merge. AssembliesPath may be null, but if it is set it must name an existing
        /// directory.
        /// </summary>
        public bool IsValid(ILogger logger) {
            if (CoverageReportPath == null) {
                logger.Error("The coverage report path is null (skipping report).");
                return false;
            }
            if (!File.Exists(CoverageReportPath)) {
                logger.Error($"The coverage report {CoverageReportPath} does not exist (skipping report).");
                return false;
            }
            if (AssembliesPath != null && !Directory.Exists(AssembliesPath)) {
                logger.Error($"The assemblies path {AssembliesPath} does not exist (skipping report).");
                return false;
            }
            return true;
        }
    }
}
