/*
 * Merges the valid coverage reports into one CoverageInfo by folding them in order. The first
 * valid report becomes the running result, and each later one is joined into it. Invalid entries
 * are logged and skipped, and errors from the coverage library are wrapped in ExecutionException.
 * The caller owns the returned object and must dispose it.
 */
using System.Collections.Generic;
using System.Linq;
using Zendera.Common.Util.Log;
using Microsoft.VisualStudio.Coverage.Analysis;

namespace Zendera.SyveVel.Dotnet.CoverageMerger {
    class CoverageMerger {
        private readonly ILogger logger;
        private readonly IEnumerable<CoverageConfiguration> configs;

        public CoverageMerger(IEnumerable<CoverageConfiguration> configs, ILogger logger) {
            this.configs = configs;
            this.logger = logger;
        }

        public CoverageInfo Merge() {
            // An empty list means the directory held no .coverage files or the JSON array was
            // empty. The null case below is different: entries existed there, but none was valid.
            if (!configs.Any()) {
                throw new ExecutionException("No coverage files found in input file or input directory.");
            }
            try {
                CoverageInfo coverage = JoinCoverageFiles();
                if (coverage == null) {
                    throw new ExecutionException("No valid coverage configuration specified. No output file was written.");
                }
                return coverage;
            } catch (SymbolsNotFoundException e) {
                throw new ExecutionException("A SymbolsNotFoundException was thrown: Perhaps you forgot to register msdia120.dll. You can do this by opening an admin console and typing \"regsvr32 msdia120.dll\"", e);
            } catch (CoverageAnalysisException e) {
                throw new ExecutionException("Error merging coverage reports.", e);
            }
        }

        private CoverageInfo JoinCoverageFiles() {
            CoverageInfo coverage = null;
            try {
                // Trace with valid reports A, B and C: A is loaded as it is, Join(A, B) then
                // replaces it and both inputs are disposed, and finally Join(AB, C) gives the
                // result.
                foreach (CoverageConfiguration config in configs.Where(config => config.IsValid(logger))) {
                    coverage = JoinCoverageFiles(config, coverage);
                }
                return coverage;
            }
            catch (CoverageAnalysisException) {
                // The result gathered so far is released before the error propagates, because no
                // caller will ever receive it.
                coverage?.Dispose();
                throw;
            }
        }

        private CoverageInfo JoinCoverageFiles(CoverageConfiguration config, CoverageInfo coverage = null) {
            logger.Info("Merging report: " + config.CoverageReportPath);
            // The assemblies directory is passed both as the executable search path and as the
            // symbol search path.
            var newCoverageInfo = config.AssembliesPath != null
                ? CoverageInfo.CreateFromFile(config.CoverageReportPath, new[] { config.AssembliesPath }, new[] { config.AssembliesPath })
                : CoverageInfo.CreateFromFile(config.CoverageReportPath);
            if (coverage == null) {
                return newCoverageInfo;
            }
            try {
                return CoverageInfo.Join(coverage, newCoverageInfo);
            } finally {
                newCoverageInfo.Dispose();
                coverage.Dispose();
            }
        }
    }
}
