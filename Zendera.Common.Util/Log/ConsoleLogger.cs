/*
 * Writes to standard output, Error to standard error, each line prefixed by the level name.
 */
using System;
using System.IO;

namespace Zendera.Common.Util.Log {
	/** A {@link ILogger} for writing to the console. */
	public class ConsoleLogger : LoggerBase {
		protected override void Log(ELogLevel level, string message, params Object[] args) {
			TextWriter stream = Console.Out;
			if (level == ELogLevel.Error) {
				stream = Console.Error;
			}

			string levelName = Enum.GetName(typeof(ELogLevel), level);
			// Only with arguments is the message treated as a format string, so braces otherwise
			// print literally.
			if (args.Length == 0) {
				stream.WriteLine(levelName + ": " + message);
			}
			else {
				stream.WriteLine(levelName + ": " + message, args);
			}
		}
	}
}
