// Stand-in for Visual Studio's coverage analysis library, which no registry serves: only the
// members that CoverageMerger calls.
using System;
using System.Data;

namespace Microsoft.VisualStudio.Coverage.Analysis {
    /// <summary>
    /// The coverage data set: a Method table keyed by MethodKeyName, and a Lines table keyed by
    /// MethodKeyName and LnStart whose Coverage is 0 (covered), 1 (partly) or 2 (not covered).
    /// </summary>
    public class CoverageDSPriv : DataSet {
        public CoverageDSPriv() {
            DataSetName = "CoverageDSPriv";
            Method = new MethodDataTable();
            Tables.Add(Method);
            Lines = new DataTable("Lines");
            Lines.PrimaryKey = new[] { Lines.Columns.Add("MethodKeyName", typeof(string)), Lines.Columns.Add("LnStart", typeof(int)) };
            Lines.Columns.Add("Coverage", typeof(int));
            Tables.Add(Lines);
        }

        public MethodDataTable Method { get; }

        public DataTable Lines { get; }

        public class MethodDataTable : DataTable {
            public MethodDataTable() : base("Method") {
                PrimaryKey = new[] { Columns.Add("MethodKeyName", typeof(string)) };
                Columns.Add("MethodName", typeof(string));
                Columns.Add("MethodFullName", typeof(string));
            }

            protected override Type GetRowType() => typeof(MethodRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MethodRow(builder);
        }

        public class MethodRow : DataRow {
            internal MethodRow(DataRowBuilder builder) : base(builder) { }

            public string MethodKeyName {
                get => (string)this["MethodKeyName"];
                set => this["MethodKeyName"] = value;
            }

            public string MethodName {
                get => (string)this["MethodName"];
                set => this["MethodName"] = value;
            }

            public string MethodFullName {
                get => (string)this["MethodFullName"];
                set => this["MethodFullName"] = value;
            }
        }
    }

    public class CoverageDS : CoverageDSPriv {
    }
}
