// Stand-in for Visual Studio's coverage analysis library, which no registry serves: only the
// members that CoverageMerger calls. A .coverage file here is the XML of a CoverageDS, the same
// format that CoverageMerger writes.
using System;
using System.Data;

namespace Microsoft.VisualStudio.Coverage.Analysis {
    public class CoverageInfo : IDisposable {
        private readonly CoverageDS data;

        private CoverageInfo(CoverageDS data) {
            this.data = data;
        }

        /// <summary>
        /// Reads a coverage file; any inline schema is ignored.
        /// </summary>
        public static CoverageInfo CreateFromFile(string path) {
            var data = new CoverageDS();
            try {
                data.ReadXml(path, XmlReadMode.IgnoreSchema);
            } catch (Exception e) {
                data.Dispose();
                throw new CoverageAnalysisException($"Could not read coverage file {path}: {e.Message}", e);
            }
            return new CoverageInfo(data);
        }

        /// <summary>
        /// The file holds its method names itself, so the assembly and symbol paths are not needed.
        /// </summary>
        public static CoverageInfo CreateFromFile(string path, string[] executablePaths, string[] symbolPaths) {
            return CreateFromFile(path);
        }

        /// <summary>
        /// The union of both sides' methods and lines; a line on both sides keeps the better
        /// (lower) coverage.
        /// </summary>
        public static CoverageInfo Join(CoverageInfo first, CoverageInfo second) {
            var joined = new CoverageDS();
            joined.Merge(first.data);
            joined.Merge(second.data.Method);
            foreach (DataRow line in second.data.Lines.Rows) {
                DataRow existing = joined.Lines.Rows.Find(new[] { line["MethodKeyName"], line["LnStart"] });
                if (existing == null) {
                    joined.Lines.ImportRow(line);
                } else if ((int)line["Coverage"] < (int)existing["Coverage"]) {
                    existing["Coverage"] = line["Coverage"];
                }
            }
            return new CoverageInfo(joined);
        }

        public CoverageDS BuildDataSet() {
            return data;
        }

        public void Dispose() {
            data.Dispose();
        }
    }
}
