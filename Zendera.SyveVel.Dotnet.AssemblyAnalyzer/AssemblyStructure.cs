/*
 * Holds the result for one assembly, which Analyze serializes as one element of the JSON array.
 */
using System.Collections.Generic;

namespace Zendera.SyveVel.Dotnet.AssemblyAnalyzer
{
    public class AssemblyStructure
    {
        public AssemblyStructure()
        {
            // The sets are created here and have private setters, so they are never null; they
            // keep entries sorted and drop duplicates.
            Attributes = new SortedSet<string>();
            References = new SortedSet<string>();
            Types = new SortedSet<string>();
        }

        public string Path { get; set; }

        public string Name { get; set; }
        public string Version { get; set; }

        public SortedSet<string> Attributes { get; private set; }

        public SortedSet<string> References { get; private set; }

        public SortedSet<string> Types { get; private set; }

        public string Error { get; set; }
    }
}
