/*
 * String helpers for file paths written with either separator.
 */
using System;
using System.Linq;

using Zendera.Common.Util.String;

namespace Zendera.Common.Util.FileSystem {

	public static class FileSystemUtils {

		/// <summary>
		/// Takes the last non-empty segment, so "a/b/" gives "b". A path with no such segment makes
		/// Last throw.
		/// </summary>
		public static string GetName(string fullPath) {

			return ToUnixPath(fullPath).Split('/').Last(s => s.Length > 0);

		}

		/// <summary>
		/// Cuts at the last occurrence of the name and drops one trailing separator, so
		/// C:\dir\file.txt gives C:\dir.
		/// </summary>
		public static string GetPathWithoutName(string fullPath) {

			string name = GetName(fullPath);
			string path = fullPath.Substring(0, fullPath.LastIndexOf(name));
			return StringUtils.StripSuffix("/", StringUtils.StripSuffix("\\", path));

		}

		public static string ToUnixPath(string path) {

			return path.Replace("\\", "/").Trim();

		}

		public static string ToWindowsPath(string path) {

			return path.Replace("/", "\\").Trim();

		}
	}

};
