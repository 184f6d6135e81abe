/*
 * Parses and checks the command line: the constructor fills the options from the arguments,
 * requires exactly one input source that exists, and resolves the output path, throwing
 * ExecutionException on any failure. Program passes InputFile or CoverageDirectory on through
 * CoverageConfiguration.FromOptions, and uses OutputFile and IsUtf8 when writing.
 */
using CommandLine;
using System.IO;

namespace Zendera.SyveVel.Dotnet.CoverageMerger {
    class CommandLineOptions {
        private const string DefaultOutputFilename = "mergedCoverage.xml";

        [Option('i', "in", Required = false, HelpText = "The coverage configuration JSON input file. Must not be used together with -d.")]
        public string InputFile { get; set; }

        [Option('d', "dir", Required = false, HelpText = "The directory to search for .coverage files in. Must not be used together with -i.")]
        public string CoverageDirectory { get; set; }

        [Option('o', "out", Default = DefaultOutputFilename, HelpText = "Path to the merged coverage report XML output file or name of the file in the working directory.")]
        public string OutputFile { get; set; } = DefaultOutputFilename;

        [Option("utf-8", Default = false, HelpText = "Whether to use UTF-8 to encode the XML output rather than UTF-16.")]
        public bool IsUtf8 { get; set; }

        /// <summary>
        /// True means a JSON input file was given, and validation then guarantees that
        /// CoverageDirectory is null.
        /// </summary>
        public bool HasJson() => InputFile != null;

        public CommandLineOptions(string[] args) {
            // The parser fills this instance and rejects unknown or malformed arguments instead of
            // silently ignoring them; for --help it writes the usage itself.
            if (Parser.Default.ParseArguments(() => this, args).Tag != ParserResultType.Parsed) {
                // A help request also gives a result that is not Parsed, so it ends here too, and
                // Main returns exit code 1.
                throw new ExecutionException("Could not parse commandline arguments");
            }
            // Input is checked before output, so a missing input is reported first even when the
            // output directory is also bad.
            ValidateInputProvided();
            ValidateOutputFile();
        }

        private void ValidateInputProvided() {
            // The comparison is true when both options are set or neither is, e.g. -i a.json -d
            // dir, or no input at all; exactly one of the two must be given.
            if (InputFile != null == (CoverageDirectory != null)) {
                throw new ExecutionException("Either -i or -d option must be provided.");
            }
            if (InputFile != null && !File.Exists(InputFile)) {
                throw new ExecutionException($"The specified input file ({InputFile}) does not exist.");
            }
            if (CoverageDirectory != null && !Directory.Exists(CoverageDirectory)) {
                throw new ExecutionException($"The specified input directory ({CoverageDirectory}) does not exist.");
            }
        }

        private void ValidateOutputFile() {
            // An existing directory given with -o gets the default name appended, so -o reports
            // becomes reports/mergedCoverage.xml.
            if (Directory.Exists(OutputFile)) {
                OutputFile = Path.Combine(OutputFile, DefaultOutputFilename);
            }

            // For a bare file name this is empty, not null: the file goes to the working directory.
            string outputDirectory = Path.GetDirectoryName(OutputFile);

            // Only the parent directory is checked here; the writer creates or overwrites the file
            // itself later.
            if (!string.IsNullOrEmpty(outputDirectory) && !Directory.Exists(outputDirectory)) {
                throw new ExecutionException($"The output would be written to a not existing directory: {outputDirectory}");
            }
        }

    }
}
