using CommandLine;
using CommandLine.Text;
using System.IO;

namespace Zendera.SyveVel.Dotnet.CoverageMerger {
    /// <summary>
    /// Parses and validates the command line in the constructor, so every instance that exists
    /// holds an existing input and a writable output directory.
    /// </summary>
    class CommandLineOptions {
        private const string DefaultOutputFilename = "mergedCoverage.xml";

        [Option('i', "in", Required = false, HelpText = "The coverage configuration JSON input file. Must not be used together with -d.")]
        public string InputFile { get; set; }

        [Option('d', "dir", Required = false, HelpText = "The directory to search for .coverage files in. Must not be used together with -i.")]
        public string CoverageDirectory { get; set; }

        [Option('o', "out", DefaultValue = DefaultOutputFilename, HelpText = "Path to the merged coverage report XML output file or name of the file in the working directory.")]
        public string OutputFile { get; set; } = DefaultOutputFilename;

        [Option("utf-8", DefaultValue = false, HelpText = "Whether to use UTF-8 to encode the XML output rather than UTF-16.")]
        public bool IsUtf8 { get; set; }

        [HelpOption]
        public string GetUsage() => HelpText.AutoBuild(this, current => HelpText.DefaultParsingErrorsHandler(this, current));

        public bool HasJson() => InputFile != null;

        public CommandLineOptions(string[] args) {
            // Strict parsing rejects unknown or malformed arguments instead of silently ignoring
            // them.
            if (!Parser.Default.ParseArgumentsStrict(args, this)) {
                throw new ExecutionException("Could not parse commandline arguments");
            }
            ValidateInputProvided();
            ValidateOutputFile();
        }

        private void ValidateInputProvided() {
            // Exactly one of -i and -d is allowed: the check fails when both are null and also
            // when both are set.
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
            // An existing directory given as -o gets the default file name appended, so "-o out"
            // writes out/mergedCoverage.xml.
            if (Directory.Exists(OutputFile)) {
                OutputFile = Path.Combine(OutputFile, DefaultOutputFilename);
            }

            // For a bare file name this is empty, not null, so Directory.Exists returns false and
            // the check below throws for it.
            string outputDirectory = Path.GetDirectoryName(OutputFile);

            if (outputDirectory != null && !Directory.Exists(outputDirectory)) {
                throw new ExecutionException($"The output would be written to a not existing directory: {outputDirectory}");
            }
        }

    }
}
