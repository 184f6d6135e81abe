using System;
using System.Collections.Generic;
using System.IO;
using Zendera.Common.Util.Log;
using StyleCop;

namespace Zendera.SyveVel.Dotnet.StyleCopExecutor
{
    /// <summary>
    /// This bootstrapper allows executing StyleCop on the commandline using the given source files, default settings and an optional settings file.
    /// </summary>
    public class StyleCopExecutor {
        /// <summary>
        /// Contains the path to the default settings file
        /// </summary>
        private const string DefaultSettingsFile = "DefaultSettings.StyleCop";

        /// <summary>
        /// Log object to write informative messages to the console
        /// </summary>
        private ILogger logger = new ConsoleLogger();

        /// <summary>
        /// Defines the settings.
        /// </summary>
        private string settingsFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleCopExecutor"/> class.
        /// </summary>
        public StyleCopExecutor() {
            Files = new List<string>();
        }

        /// <summary>
        /// Gets or sets the settings file.
        /// </summary>
        /// <value>The settings file.</value>
        public string SettingsFile {
            get {
                // A missing or empty setting resolves to the default file next to the executable,
                // not to the current directory.
                if (string.IsNullOrEmpty(settingsFile)) {
                    return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefaultSettingsFile);
                }

                return settingsFile;
            }

            set {
                settingsFile = value;
            }
        }

        /// <summary>
        /// Gets or sets the XML report file. 
        /// </summary>
        /// <value>The output file.</value>
        public string OutputFile { get; set; }

        /// <summary>
        /// Specifies the working directory for resolving relative file expressions.
        /// </summary>
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// Stores the list of source files that should be scanned by StyleCop.
        /// </summary>
        public List<string> Files { get; private set; }

        /// <summary>
        /// Parses the commandline arguments.
        /// </summary>
        /// <param name="args">The args.</param>
        private void ParseCommandlineArguments(string[] args) {
            string thisArg = null;

            foreach (string arg in args) {
                // A value is stored under the last seen switch, so "-f a.cs b.cs" adds both files.
                // A value before any switch, or after an unknown one, is ignored.
                if (arg.StartsWith("-")) {
                    thisArg = arg;
                } else {
                    switch (thisArg) {
                        case "-o":
                            OutputFile = arg;
                            break;
                        case "-s":
                            // An empty value leaves the setter storing an empty string, and the
                            // getter then falls back to the default settings file.
                            SettingsFile = arg;
                            break;
                        case "-w":
                            WorkingDirectory = arg;
                            break;
                        case "-f":
                            Files.Add(arg);
                            break;
                        case "-l":
                            // List files are read at once while parsing, so any "-w" given later
                            // still applies to their entries when they are added to the project.
                            AddFilesFromListFile(arg);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Executes StyleCop with the previously defined settings.
        /// </summary>
        public void Execute() {
            try {
                var runner = new StyleCopConsole(SettingsFile, false, OutputFile, null, true);
                var project = new CodeProject(0, AppDomain.CurrentDomain.BaseDirectory,
                    new Configuration(null), 0);

                // do not add empty strings.
                Files.RemoveAll(String.IsNullOrEmpty);

                foreach (var file in Files) {
                    AddFileToCodeProject(project, runner, file);
                }

                runner.Start(new[] { project }, true);
            } catch (Exception exception) {
                // Every failure StyleCop throws, such as an empty output path, is logged and the
                // exit code set to 1, so a build notices that no report was produced.
                logger.Error(exception, "Error executing StyleCop");
                Environment.ExitCode = 1;
            }
        }

        /// <summary>
        /// Adds the given <code>file</code> to the code project that should be scanned by StyleCop.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="console">The console.</param>
        /// <param name="file">The file.</param>
        private void AddFileToCodeProject(CodeProject project, StyleCopConsole console, string file) {
            file = file.Trim();
            if (!string.IsNullOrEmpty(WorkingDirectory)) {
                // With an absolute file path, Path.Combine returns that path unchanged and the
                // working directory has no effect.
                file = Path.Combine(WorkingDirectory, file);
            }

            try {
                console.Core.Environment.AddSourceCode(project, file, null);
            } catch (PathTooLongException) {
                // The warning shows the path as joined to the working directory, and the skipped
                // file does not stop the run.
                logger.Warning("Skipping file, as the path '{0}' is too long.", file);
            }
        }

        /// <summary>
        /// Adds all files contained in the given list file to the list of source files which should be processed by StyleCop.
        /// </summary>
        /// <param name="listFile">The list file.</param>
        public void AddFilesFromListFile(string listFile) {
            // Each line becomes one entry as written, and the executor trims it and joins it to
            // the working directory later.
            Files.AddRange(File.ReadLines(listFile));
        }

        /// <summary>
        /// Starts the bootstrapper.
        /// </summary>
        /// <param name="args">The args.</param>
        public static void Main(string[] args) {
            var executor = new StyleCopExecutor();
            executor.ParseCommandlineArguments(args);
            executor.Execute();
        }
    }
}
