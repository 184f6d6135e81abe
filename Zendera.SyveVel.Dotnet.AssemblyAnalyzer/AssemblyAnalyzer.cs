/*
 * Reads each .NET assembly file named on the command line with Mono.Cecil and writes one JSON
 * array describing them to standard output. Main first splits the arguments into flags, which set
 * the formatting and generated-type fields, and assembly paths. Analyze runs only after all
 * arguments are read, so a flag applies wherever it appears. Each path becomes one
 * AssemblyStructure, in argument order, holding name, version, assembly-level attributes,
 * referenced assemblies and type names, or only an error message if the file can't be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zendera.SyveVel.Dotnet.AssemblyAnalyzer
{
    /// <summary>
    /// Serialize the structure of given .NET assemblies to JSON.
    /// </summary>
    public class AssemblyAnalyzer
    {

        /// <summary>
        /// The names of the attributes that mark auto-generated elements.
        /// </summary>
        private static readonly HashSet<string> GeneratedTypeAttributes = new HashSet<string> {
            "System.CodeDom.Compiler.GeneratedCodeAttribute", "System.Runtime.CompilerServices.CompilerGeneratedAttribute"
        };

        /// <summary>
        /// Arguments starting with this prefix are handled as flags; every other argument is taken
        /// as an assembly path.
        /// </summary>
        private const string CommandLineParameterPrefix = "--";

        private readonly List<string> assemblies = new List<string>();

        /// <summary>
        /// Left at its default, Formatting.None, the JSON is written on one line unless the pretty
        /// flag switches it to Indented.
        /// </summary>
        private Formatting formatting;

        private bool includeGeneratedTypes = false;

        public static void Main(string[] args)
        {
            var analyzer = new AssemblyAnalyzer();

            foreach (var arg in args) {
                if (ParseAsCommandLineParameter(analyzer, arg)) {
                    continue;
                }

                analyzer.assemblies.Add(arg);
            }

            analyzer.Analyze();
        }

        /// <summary>
        /// Analyze all queued assemblies, serialize the results, and write them as a JSON array to stdout.
        /// </summary>
        private void Analyze()
        {
            var assemblyInfos = new List<AssemblyStructure>();

            foreach (var assembly in assemblies) {
                assemblyInfos.Add(AnalyzeAssembly(assembly));
            }

            var settings = new JsonSerializerSettings {
                Formatting = formatting
            };
            var serializer = JsonSerializer.Create(settings);
            serializer.Serialize(Console.Out, assemblyInfos);
        }

        private AssemblyStructure AnalyzeAssembly(string assemblyFile)
        {
            AssemblyDefinition assembly;
            var info = new AssemblyStructure {
                Path = assemblyFile
            };

            try
            {
                assembly = AssemblyDefinition.ReadAssembly(assemblyFile);
            }
            catch (Exception exception) {
                // A file that can't be read still yields an entry, with only Path and Error set
                // and empty sets, so the output keeps one entry per path argument.
                info.Error = exception.Message;
                return info;
            }

            info.Name = assembly.Name.Name;
            info.Version = assembly.Name.Version.ToString();

            foreach (var attribute in assembly.CustomAttributes) {
                var attributeArgs = new List<string>();
                // Each attribute is rendered as its type name and then its arguments in
                // parentheses: positional ones first, then named fields and properties as
                // Name=value, for example "T (a, P=b)".
                attributeArgs.AddRange(attribute.ConstructorArguments.Select(arg => arg.Value?.ToString()));
                attributeArgs.AddRange(attribute.Fields.Select(arg => arg.Name + "=" + arg.Argument.Value));
                attributeArgs.AddRange(attribute.Properties.Select(arg => arg.Name + "=" + arg.Argument.Value));

                info.Attributes.Add(attribute.AttributeType.FullName + " (" + string.Join(", ", attributeArgs) + ")");
            }

            foreach (var module in assembly.Modules) {
                info.References.UnionWith(module.AssemblyReferences.Select(reference => reference.FullName));
                // Nested types are flattened in and each type is filtered on its own attributes,
                // so a nested type inside an excluded generated type is still listed unless it is
                // marked itself; the sorted set merges names across modules.
                info.Types.UnionWith(GetNestedTypes(module.Types).Where(IsTypeIncluded).Select(type => type.FullName));
            }

            // Releases the file that ReadAssembly keeps open.
            assembly.Dispose();
            return info;
        }

        /// <summary>
        /// Yields types depth-first, each type directly before all of its nested types, recursing
        /// to any depth.
        /// </summary>
        private IEnumerable<TypeDefinition> GetNestedTypes(IEnumerable<TypeDefinition> types)
        {
            foreach (var type in types) {
                yield return type;
                foreach (var nestedType in GetNestedTypes(type.NestedTypes)) {
                    yield return nestedType;
                }
            }
        }

        /// <summary>
        /// True if the given type wasn't generated or inclusion of generated types is enabled.
        /// </summary>
        private bool IsTypeIncluded(TypeDefinition type)
        {
            if (includeGeneratedTypes) {
                return true;
            }

            // A type with no attributes passes, because All is true on an empty sequence.
            return type.CustomAttributes.All(attrib => !GeneratedTypeAttributes.Contains(attrib.AttributeType.FullName));
        }

        private static bool ParseAsCommandLineParameter(AssemblyAnalyzer analyzer, string arg)
        {
            if (!arg.StartsWith(CommandLineParameterPrefix)) {
                return false;
            }

            var param = arg.Substring(CommandLineParameterPrefix.Length);
            switch (param) {
                case "pretty":
                    analyzer.formatting = Formatting.Indented;
                    break;
                case "generated":
                    analyzer.includeGeneratedTypes = true;
                    break;
                default:
                    Console.Error.WriteLine("Unknown parameter " + arg);
                    // An unknown flag ends the process with exit code -1 before any assembly is
                    // analyzed or anything is written to stdout.
                    Environment.Exit(-1);
                    break;
            }

            return true;
        }
    }
}
