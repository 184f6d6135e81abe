/*
 * Turns a merged CoverageInfo into an indented XML file with its schema embedded. It builds the
 * data set, replaces unwanted characters in method names, drops one constraint from the Lines
 * table, and then writes the file with the chosen encoding. Encoding defaults to UTF-16, and
 * Program switches it to UTF-8 for the --utf-8 option.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.VisualStudio.Coverage.Analysis;

namespace Zendera.SyveVel.Dotnet.CoverageMerger {
    internal class CoverageXmlWriter {
        public Encoding Encoding { get; set; } = Encoding.Unicode;

        public void Write(CoverageInfo coverage, string outputFile) {
            CoverageDS coverageDS = coverage.BuildDataSet();

            RemoveIllegalCharacters(coverageDS);
            WriteIndentedXml(coverageDS, outputFile);
        }

        private void WriteIndentedXml(CoverageDS coverageDS, string outputFile) {
            // Removing the constraint leaves it out of the schema written with the data; the check
            // avoids an error when the constraint is absent.
            if (coverageDS.Lines.Constraints.Contains("SourceFileNamesLines")) {
                coverageDS.Lines.Constraints.Remove("SourceFileNamesLines");
            }

            // FileMode.Create overwrites any existing file at this path.
            using (var fileStream = new FileStream(outputFile, FileMode.Create)) {
                var settings = new XmlWriterSettings {
                    Indent = true,
                    OmitXmlDeclaration = false,
                    Encoding = Encoding
                };
                using (XmlWriter xmlWriter = XmlWriter.Create(fileStream, settings)) {
                    coverageDS.WriteXml(xmlWriter, XmlWriteMode.WriteSchema);
                }
            }
        }

        private static void RemoveIllegalCharacters(CoverageDS coverageDS) {
            // Only the three name columns of method rows are changed; other tables and columns are
            // written as built.
            foreach (CoverageDSPriv.MethodDataTable methodDataTable in coverageDS.Tables.OfType<CoverageDSPriv.MethodDataTable>()) {
                foreach (CoverageDSPriv.MethodRow methodRow in methodDataTable.Rows.OfType<CoverageDSPriv.MethodRow>()) {
                    methodRow.MethodName = RemoveIllegalCharacters(methodRow.MethodName);
                    methodRow.MethodKeyName = RemoveIllegalCharacters(methodRow.MethodKeyName);
                    methodRow.MethodFullName = RemoveIllegalCharacters(methodRow.MethodFullName);
                }
            }
        }

        private static string RemoveIllegalCharacters(string text) {
            // Passing the text through ASCII encoding and back turns non-ASCII characters into
            // '?'.
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            char[] chars = new char[Encoding.ASCII.GetCharCount(bytes, 0, bytes.Length)];
            Encoding.ASCII.GetChars(bytes, 0, bytes.Length, chars, 0);

            for (int i = 0; i < chars.Length; i++) {
                // Control characters below space also become '?', including tab and newline; for
                // example "M\té" ends up as "M??".
                if (chars[i] < ' ') {
                    chars[i] = '?';
                }
            }
            return new string(chars);
        }
    }

}
