/*
 * Reads key=value lines from a text file into a string map. Later loads and repeated keys
 * overwrite earlier values, and a missing key reads as null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zendera.Common.Util.FileSystem {

	public class Properties {

		public string this[string name] {
			get {
				if (!entries.ContainsKey(name)) {
					return null;
				}
				return entries[name];
			}
			set {
				entries[name] = value;
			}
		}

		public void Load(FileInfo fileInfo) {

			try {
				using (StreamReader reader = fileInfo.OpenText()) {
					Load(reader);
				}
			} catch (Exception e) {
				// Any failure, including failing to open the file, is rethrown as an IOException
				// that names the file.
				throw new IOException("Could not read file " + fileInfo.FullName + ": " + e.Message, e);
			}

		}

		private void Load(StreamReader streamReader) {

			while (!streamReader.EndOfStream) {
				ParseLine(streamReader.ReadLine());
			}

		}

		private void ParseLine(string line) {

			line = line.Trim();
			if (line.StartsWith("#") || line.StartsWith(";") || !line.Contains("=")) {
				return;
			}

			// Splits at the first '=', so values may contain '='. Quotes are trimmed from both
			// ends of the key and the value, so name = "a=b" stores a=b under name.
			int separatorIndex = line.IndexOf('=');
			string key = line.Substring(0, separatorIndex).Trim().Trim('"', '\'');
			string value = line.Substring(separatorIndex + 1).Trim().Trim('"', '\'');
			entries[key] = value;

		}

		private Dictionary<string, string> entries = new Dictionary<string, string>();
	}

};
