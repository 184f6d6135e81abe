// Stand-in for Visual Studio's coverage analysis library, which no registry serves: only the
// members that CoverageMerger calls.
using System;

namespace Microsoft.VisualStudio.Coverage.Analysis {
    /// <summary>
    /// Thrown for a coverage file that cannot be read.
    /// </summary>
    public class CoverageAnalysisException : Exception {
        public CoverageAnalysisException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Never thrown by this stand-in, which reads no symbols; it is here for CoverageMerger's catch.
    /// </summary>
    public class SymbolsNotFoundException : CoverageAnalysisException {
        public SymbolsNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
