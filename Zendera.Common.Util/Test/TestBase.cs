/*
 * Base class for tests that read test data, either as embedded resources or as files under
 * TestData directories. A resource name is a namespace plus ".TestData." plus the file name. The
 * namespace is either the test class's namespace or the test assembly name with its "_Test" suffix
 * removed.
 */
using System;
using System.IO;
using System.Reflection;

using Zendera.Common.Util.String;

namespace Zendera.Common.Util.Test {

	public class TestBase {

		private const string TestDataNamespaceSuffix = ".TestData";
		private const string TestAssemblyNameSuffix = "_Test";

		protected string ReadTestResource(string name) {

			return ReadTestResource(GetType().Namespace + TestDataNamespaceSuffix, name);

		}

		protected string ReadGlobalTestResource(string name) {

			string assemblyName = GetAssemblyName();
			return ReadTestResource(assemblyName + TestDataNamespaceSuffix, name);

		}

		private string ReadTestResource(string @namespace, string name) {

			Assembly assembly = GetType().Assembly;
			Stream stream = null;
			try {
				stream = assembly.GetManifestResourceStream(@namespace + "." + name);
				using (StreamReader reader = new StreamReader(stream)) {
					// Once the reader owns the stream, clearing the variable keeps the finally
					// from disposing it a second time. The finally therefore disposes the stream
					// only if the StreamReader constructor threw. A missing resource gives a null
					// stream, which that constructor rejects.
					stream = null;
					return reader.ReadToEnd();
				}
			} finally {
				if (stream != null) {
					stream.Dispose();
				}
			}

		}

		protected string ReadGlobalTestFile(string name) {

			return File.ReadAllText(GetGlobalTestFile(name).FullName);

		}

		protected FileInfo GetGlobalTestFile(string name) {

			return new FileInfo(Path.Combine("TestData", name));

		}

		protected FileInfo GetTestFile(string name) {

			// Assembly "Lib_Test" with namespace "Lib.Io" gives Io/TestData/name, relative to the
			// working directory.
			string relativeNamespace = StringUtils.StripPrefix(GetAssemblyName() + ".", GetType().Namespace);
			return new FileInfo(Path.Combine(relativeNamespace.Replace('.', Path.DirectorySeparatorChar), "TestData", name));

		}

		private string GetAssemblyName() {

			return StringUtils.StripSuffix(TestAssemblyNameSuffix, GetType().Assembly.GetName().Name);

		}
	}

};
