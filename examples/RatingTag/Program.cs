using System;
using System.IO;

using Zendera.Common.Util.Assessment;

namespace Zendera.Examples.RatingTag {

	/// <summary>
	/// Usage: RatingTag.exe FILE [COLOR]. Prints the file's actual rating and, given a colour,
	/// rewrites the file's rating tag for it.
	/// </summary>
	public static class Program {

		public static int Main(string[] args) {

			string content = File.ReadAllText(args[0]);
			Console.WriteLine("Actual rating: " + new Rating(content).ActualRating.GetName());
			if (args.Length < 2) {
				return 0;
			}

			ETrafficLightColor? color = args[1].ValueOf();
			string updated = color.HasValue ? Rating.UpdateRating(content, color.Value) : null;
			if (updated == null) {
				Console.Error.WriteLine("Unknown colour or no rating tag in " + args[0]);
				return 1;
			}
			File.WriteAllText(args[0], updated);
			Console.WriteLine("Rewritten as: " + new Rating(updated).ActualRating.GetName());
			return 0;

		}
	}

};
