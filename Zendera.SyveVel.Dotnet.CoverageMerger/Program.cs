/*
 * Entry point that parses the options, gathers the report list, merges the reports and writes the
 * XML file. It returns 0 on success and 1 after logging any exception.
 */
using System;
using System.Text;
using Zendera.Common.Util.Log;
using Microsoft.VisualStudio.Coverage.Analysis;

namespace Zendera.SyveVel.Dotnet.CoverageMerger {
    public static class Program {
        private static readonly ILogger Logger = new ConsoleLogger();
        private static readonly CoverageXmlWriter Writer = new CoverageXmlWriter();

        public static int Main(string[] args) {
            try {
                var options = new CommandLineOptions(args);
                var configs = CoverageConfiguration.FromOptions(options);

                var coverageMerger = new CoverageMerger(configs, Logger);
                if (options.IsUtf8) {
                    Writer.Encoding = Encoding.UTF8;
                }

                // The merger hands ownership of the merged coverage to this caller, so it is
                // disposed here once the write is done.
                using (CoverageInfo coverage = coverageMerger.Merge()) {
                    Writer.Write(coverage, options.OutputFile);
                    Logger.Info($"Merged coverage report was written to: {options.OutputFile}");
                    return 0;
                }
            }
            catch (Exception e) {
                Logger.Error(e, e.Message);
            }
            return 1;
        }
    }
}
