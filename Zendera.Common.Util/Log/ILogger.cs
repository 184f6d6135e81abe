using System;

namespace Zendera.Common.Util.Log {
	/** Interface for loggers. */
	public interface ILogger {

		/** Log an informational message. */
		void Info(string message, params Object[] args);

		/** Log awarning message. */
		void Warning(string message, params Object[] args);

		/** Log an error message. */
		void Error(string message, params Object[] args);

		/** Log an error caused by an exception. */
		void Error(Exception e, string message, params Object[] args);
	}
}
