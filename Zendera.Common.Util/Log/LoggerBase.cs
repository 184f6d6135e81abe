using System;

namespace Zendera.Common.Util.Log {
	/// <summary>
	/// Each public method passes its level and arguments to the single Log override.
	/// </summary>
	public abstract class LoggerBase : ILogger {
		/** Log a message with a certain level. */
		protected abstract void Log(ELogLevel level, string message, params Object[] args);

		/** Log an informational message. */
		public void Info(string message, params Object[] args) {
			Log(ELogLevel.Info, message, args);
		}

		/** Log awarning message. */
		public void Warning(string message, params Object[] args) {
			Log(ELogLevel.Warning, message, args);
		}

		/** Log an error message. */
		public void Error(string message, params Object[] args) {
			Log(ELogLevel.Error, message, args);
		}

		/** Log an error caused by an exception. */
		public void Error(Exception e, string message, params Object[] args) {
			// The exception text goes into the message before formatting, so braces in it are read
			// as format items when arguments are given.
			Error(message + Environment.NewLine + e.ToString(), args);
		}
	}
}
